using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the report screen of the second generation (a saved form): what it was opened for,
    /// the users and files of the report and whether it is read only.
    /// </summary>
    public class ReportModel2 : ISimpleModel
    {
        public ReportModel2()
        {
        }

        public ReportModel2(ReportIdentifier2 identifier)
        {
            Identifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the screen was opened for.</summary>
        public ReportIdentifier2 Identifier { get; set; }

        /// <summary>The users of the report.</summary>
        public DataTable ReportUsers { get; set; }

        /// <summary>The files of the saved form.</summary>
        public DataTable SavedFormFiles { get; set; }

        /// <summary>The saved form is open for reading only.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>ErrorID of the last save (0: it went through).</summary>
        public int SaveResultErrorID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
