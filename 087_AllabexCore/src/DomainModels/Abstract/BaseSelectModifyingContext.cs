namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// What the values picked by the user change: the relation (field) picked for, the current value
    /// (row, item) and its row's index.
    /// </summary>
    public class BaseSelectModifyingContext
    {
        public string RelationID { get; set; }

        public object Current { get; set; }

        public int RowIndex { get; set; }

        /// <summary>How the picked values are taken (null: as they come).</summary>
        public SelectAdapter Adapter { get; set; }
    }
}
