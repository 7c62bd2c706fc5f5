using System.Collections.Generic;
using System.Linq;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The tables of a report form, each with the model of its structure.
    /// </summary>
    public class ReportTableStructCollection : List<ReportTableStructModel>
    {
        /// <summary>The descriptions of all the tables (the deleted ones too).</summary>
        public IEnumerable<TableDescription> AllTables
        {
            get { return this.Select(t => t.TableDescription); }
        }
    }
}
