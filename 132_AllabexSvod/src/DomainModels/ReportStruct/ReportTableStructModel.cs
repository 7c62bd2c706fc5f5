using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the structure of a table of a report form: what it was opened for, the description of
    /// the table and its columns.
    /// </summary>
    public class ReportTableStructModel : ISimpleModel
    {
        public ReportTableStructModel()
        {
            Columns = new List<ColumnDescription>();
        }

        public ReportTableStructModel(ReportTableStructIdentifier identifier) : this()
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the table structure was opened for.</summary>
        public ReportTableStructIdentifier OutcomeIdentifier { get; set; }

        public TableDescription TableDescription { get; set; }

        public List<ColumnDescription> Columns { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
