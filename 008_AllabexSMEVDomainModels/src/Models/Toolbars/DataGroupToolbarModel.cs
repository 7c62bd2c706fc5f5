/*
 * Binds the toolbar adapter, identifier and outcome types into an async adapter model for the
 * data-group filter entity, with caching turned off.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainObjects.Adapters.Toolbars;
using Allabex.SMEV.DomainObjects.Outcomes.Toolbars;
using Allabex.SMEV.DomainObjects.OutcomeIdentifiers.Toolbars;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;

namespace Allabex.SMEV.DomainModels.Models.Toolbars
{
    /// <summary>
    /// The attribute ties this model to the "NASTR_DATA_GROUP_FILTER" entity id.
    /// </summary>
    [KnownEntityID("NASTR_DATA_GROUP_FILTER")]
    public class DataGroupToolbarModel : AsyncAdapterModel<DataGroupToolbarAdapter, DataGroupToolbarIdentifier, DataGroupToolbarOutcome>
    {
        public DataGroupToolbarModel(AdapterModelDeps<DataGroupToolbarAdapter, DataGroupToolbarIdentifier, DataGroupToolbarOutcome> deps) : base(deps) { }

        /// <summary>
        /// CACHE_MODE.NONE tells the base model not to cache, so results are fetched anew each
        /// time.
        /// </summary>
        public override CACHE_MODE CacheMode => CACHE_MODE.NONE;

    }
}
