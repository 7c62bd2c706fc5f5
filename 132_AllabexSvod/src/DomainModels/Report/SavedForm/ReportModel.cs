using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the report screen (a saved form): what it was opened for, the saved form, the tables
    /// of its form, its users, files and information, whether it is read only, and the models of its
    /// tables (one per table, made when a table is first asked for).
    /// </summary>
    public class ReportModel : ISimpleModel
    {
        private readonly Dictionary<int, ReportTableModel> m_serviceModels = new Dictionary<int, ReportTableModel>();

        public ReportModel()
        {
            Tables = new List<TableDescription>();
        }

        public ReportModel(ReportIdentifier identifier) : this()
        {
            Identifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the screen was opened for.</summary>
        public ReportIdentifier Identifier { get; set; }

        /// <summary>What the screen was opened for (the same as <see cref="Identifier"/>).</summary>
        public ReportIdentifier OutcomeIdentifier
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        /// <summary>The key the model is kept under while the screen is open.</summary>
        public ModelKey Key { get; set; }

        /// <summary>The key of the model in the business processes (null: not in a process).</summary>
        public ModelKey BpmsKey { get; set; }

        /// <summary>The saved form the screen shows.</summary>
        public SavedFormOpenInfo SavedFormInfo { get; set; }

        /// <summary>The tables of the form.</summary>
        public List<TableDescription> Tables { get; set; }

        /// <summary>The users of the report.</summary>
        public DataTable ReportUsers { get; set; }

        /// <summary>The files of the saved form.</summary>
        public DataTable SavedFormFiles { get; set; }

        /// <summary>The information about the report (CODE, VALUE rows).</summary>
        public DataTable ReportInfo { get; set; }

        /// <summary>The saved form is open for reading only.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>ErrorID of the last save (0: it went through).</summary>
        public int SaveResultErrorID { get; set; }

        /// <summary>The link of the files of the saved form in the electronic archive.</summary>
        public string EArchiveLink { get; set; }

        /// <summary>
        /// The model of the table <paramref name="tableLink"/> of the saved form; made (for the saved form
        /// and the table) when <paramref name="create"/> and there is none yet, else null when there is none.
        /// </summary>
        public ReportTableModel GetServiceModel(IBackgroundHandler bgHandler, int tableLink, bool create)
        {
            lock (m_serviceModels)
            {
                ReportTableModel model;
                if (!m_serviceModels.TryGetValue(tableLink, out model) && create)
                {
                    model = new ReportTableModel(new ReportTableIdentifier
                    {
                        SavedFormLink = Identifier != null ? Identifier.SavedFormLink : 0,
                        TableLink = tableLink
                    })
                    {
                        DataSource = DataSource,
                        ReportModel = this
                    };
                    m_serviceModels.Add(tableLink, model);
                }
                return model;
            }
        }

        /// <summary>Forgets the models of the tables.</summary>
        public void ClearServiceModels()
        {
            lock (m_serviceModels)
                m_serviceModels.Clear();
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
