using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The list of the selections (entity SVOD_LIST_SELECTION): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SVOD_LIST_SELECTION")]
    public class SelectionListModel : BaseDictionaryModel
    {
        public SelectionListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// The list shows the selections of the notices register (RPN).
        /// </summary>
        public bool IsrRpn { get; set; }
    }
}
