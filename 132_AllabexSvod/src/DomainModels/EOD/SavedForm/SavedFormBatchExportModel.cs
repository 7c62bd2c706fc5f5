using System;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.EOD.SavedForm;

namespace Allabex.Svod.DomainModels.EOD.SavedForm
{
    /// <summary>
    /// The model of the batch export of saved reports: the reports and forms of the export, the
    /// rows of its protocol.
    /// </summary>
    public class SavedFormBatchExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The identifier the export was opened with (its period).</summary>
        public SavedFormBatchExportIdentifier OutcomeIdentifier { get; set; }

        public SvodDataSourcesMap DataSourcesMap { get; set; }

        /// <summary>The saved reports of the export (the first table) and the print options of their forms.</summary>
        public DataSet Reports { get; set; }

        /// <summary>The forms of the reports (with their export formats).</summary>
        public DataTable Forms { get; set; }

        /// <summary>The export formats and print templates of the forms.</summary>
        public DataTable FormsInfo { get; set; }

        /// <summary>The visual schema of the export formats and print templates of the forms (<see cref="FormsInfo"/>; null: none).</summary>
        public Allabex.Core.DomainObjects.MetaData.VisualSchema PrintEntity { get; set; }

        /// <summary>The visual schema of the forms (<see cref="Forms"/>; null: none).</summary>
        public Allabex.Core.DomainObjects.MetaData.VisualSchema FormsEntity { get; set; }

        /// <summary>The visual schema of the protocol of the export (null: none).</summary>
        public Allabex.Core.DomainObjects.MetaData.VisualSchema ReportEntity { get; set; }

        /// <summary>The name of the table of the print options of the form in <see cref="Reports"/>.</summary>
        public static string GetSettingsTableName(FormInfo info)
        {
            return string.Format("PRINT_OPTIONS_{0}_{1}", info.DataSourceID, info.FormLink);
        }

        /// <summary>The row of the form in <see cref="Forms"/> (null: none).</summary>
        public DataRow GetFormRow(FormInfo info)
        {
            if (Forms == null)
                return null;
            return Forms.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted
                && Convert.ToInt32(r["link_database"]) == info.DataSourceID
                && Convert.ToInt32(r["link_form"]) == info.FormLink);
        }

        /// <summary>Whether the saved report of the description is deleted (in the bin) in the reports.</summary>
        public bool IsSavedRowDeleted(DataRow savedFormDescription, DataSet reports)
        {
            var row = FindSavedFormRow(reports, Convert.ToInt32(savedFormDescription["link_saved_form"]), Convert.ToInt32(savedFormDescription["link_database"]));
            return row == null || Convert.ToInt32(row["is_deleted"]) != 0;
        }

        /// <summary>The row of the saved report in <see cref="Reports"/> (null: none).</summary>
        public DataRow GetSavedFormRow(SavedFormOpenInfo info)
        {
            return FindSavedFormRow(Reports, info.SavedFormLink, info.DataSource?.Id);
        }

        private static DataRow FindSavedFormRow(DataSet reports, int savedFormLink, int? dataSourceId)
        {
            if (reports == null || reports.Tables.Count == 0)
                return null;
            return reports.Tables[0].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted
                && Convert.ToInt32(r["link_saved_form"]) == savedFormLink
                && (dataSourceId == null || Convert.ToInt32(r["link_database"]) == dataSourceId));
        }

        /// <summary>
        /// Adds a row to the protocol of the export (its columns made on the first row): the kind of
        /// the message, the form's code, the step and the text.
        /// </summary>
        public void AddProtocolRow(DataTable protocol, BatchExportProtocolMessageType messageType, string formCode, string step, string message)
        {
            lock (protocol)
            {
                if (!protocol.Columns.Contains("MESSAGE_TYPE"))
                {
                    protocol.Columns.Add("MESSAGE_TYPE", typeof(BatchExportProtocolMessageType));
                    protocol.Columns.Add("FORM_CODE", typeof(string));
                    protocol.Columns.Add("STEP", typeof(string));
                    protocol.Columns.Add("MESSAGE", typeof(string));
                }
                protocol.Rows.Add(messageType, formCode, step, message);
            }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
