using System.Collections.Generic;
using System.Data;

namespace Allabex.Svod.DomainModels.Dictionary.Abstract
{
    /// <summary>
    /// The result of loading the rows of a dictionary from its Excel form: the rows read
    /// (<see cref="SourceData"/>) with the status of each (its key, the error text or empty), whether
    /// all were saved, and whether the view shows the result itself (<see cref="ExpandableResult"/>).
    /// </summary>
    public class LoadingDataFromExcelResult
    {
        public DataTable SourceData { get; set; }

        public Dictionary<int, string> Statuses { get; set; } = new Dictionary<int, string>();

        public bool Success { get; set; }

        public bool ExpandableResult { get; set; }
    }
}
