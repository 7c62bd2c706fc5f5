using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The list of the selections (entity SVOD_LIST_SELECTION): the records of the base dictionary list with the selection's link and its owner (dbo.selection_list_get).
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

        /// <summary>The read of the selections with their own columns (LINK_SELECT, LINK_USER): dbo.selection_list_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.selection_list_get";
            return identifier;
        }
    }
}
