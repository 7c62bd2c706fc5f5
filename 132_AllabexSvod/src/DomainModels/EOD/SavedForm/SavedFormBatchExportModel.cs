using System;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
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

        private Allabex.Meta.Images.FileLoader m_fileLoader;

        /// <summary>The loader of the documents storage of the model's data source (made when first asked for).</summary>
        public Allabex.Meta.Images.FileLoader FileLoader
        {
            get { return m_fileLoader ?? (m_fileLoader = Allabex.Meta.Images.FileLoader.Get(DataSource)); }
        }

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

        /// <summary>Adds the exchange formats of the form to <see cref="FormsInfo"/> (KIND "EOD", LINK the format's number).</summary>
        public void LoadEODFormats(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, FormInfo info)
        {
            var formats = LoadDataModel2.GetFormEodFormats(bgHandler, info.FormLink, new LoadDataContext2(DataSourcesMap.AllDataSources[info.DataSourceID], false));
            foreach (DataRow row in formats.Tables[0].Rows)
                AddFormsInfoRow(info, "EOD", Convert.ToInt32(row["type_format"]), row["name"], null);
        }

        /// <summary>Adds the print templates of the form to <see cref="FormsInfo"/> (KIND "PRINT", LINK the template's number).</summary>
        public void LoadPrintTemplates(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, FormInfo info)
        {
            var templates = LoadDataModel2.GetFormPrintTemplates(bgHandler, info.FormLink, new LoadDataContext2(DataSourcesMap.AllDataSources[info.DataSourceID], false));
            foreach (DataRow row in templates.Rows)
                AddFormsInfoRow(info, "PRINT", Convert.ToInt32(row["link_print_form"]), row["name"], row["template_name"]);
        }

        /// <summary>The name of the print template <paramref name="printFormLink"/> of the form (loaded by <see cref="LoadPrintTemplates"/>; null: none).</summary>
        public string GetTemplate(FormInfo info, int printFormLink)
        {
            if (FormsInfo == null)
                return null;
            var row = FormsInfo.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToInt32(r["LINK_DATABASE"]) == info.DataSourceID
                && Convert.ToInt32(r["LINK_FORM"]) == info.FormLink && Equals(r["KIND"], "PRINT") && Convert.ToInt32(r["LINK"]) == printFormLink);
            return row == null || row["TEMPLATE_NAME"] is DBNull ? null : row["TEMPLATE_NAME"].ToString();
        }

        /// <summary>The row of the rights on the task of the saved report (IS_READ, IS_PRINT, IS_EXPORT; null: none).</summary>
        public DataRow GetTaskRow(SavedFormOpenInfo info)
        {
            var rights = LoadDataModel2.GetSavedFormTaskRights(null, info.SavedFormLink, new LoadDataContext2(info.DataSource, false));
            return rights.Rows.Count == 0 ? null : rights.Rows[0];
        }

        /// <summary>The node of the budget tree of the report of the description (null: none; the report is skipped).</summary>
        public Allabex.Core.Tree.INode<Allabex.Svod.DomainObjects.Items.BudgetHierarchyItem> GetBudgetNode(DataRow savedFormDescription)
        {
            throw new NotSupportedException("Which version of the budget tree the batch export reads is shown in no file.");
        }

        /// <summary>
        /// The folder the files of the report of the node <paramref name="node"/> are written to: <paramref name="rootDirectory"/>
        /// itself, or (unless <paramref name="ignoreFolderStructure"/>) a folder per node of the tree from its top to the node,
        /// named after the node's organisation (its budget's code when it has none); the folder is made.
        /// </summary>
        public string PrepareDirectory(Allabex.Core.Tree.INode<Allabex.Svod.DomainObjects.Items.BudgetHierarchyItem> node, string rootDirectory, bool ignoreFolderStructure)
        {
            var path = rootDirectory;
            if (!ignoreFolderStructure)
            {
                var names = new System.Collections.Generic.List<string>();
                for (var current = node; current != null && current.Data != null; current = current.Parent)
                {
                    var name = string.IsNullOrEmpty(current.Data.OrganizationName) ? current.Data.BudgetCode : current.Data.OrganizationName;
                    names.Insert(0, string.Concat((name ?? current.Data.BudgetHierarchyLink.ToString()).Split(System.IO.Path.GetInvalidFileNameChars())).Trim());
                }
                foreach (var name in names)
                    path = System.IO.Path.Combine(path, name);
            }
            System.IO.Directory.CreateDirectory(path);
            return path;
        }

        private void AddFormsInfoRow(FormInfo info, string kind, int link, object name, object templateName)
        {
            if (FormsInfo == null)
            {
                FormsInfo = new DataTable("FORMS_INFO");
                FormsInfo.Columns.Add("LINK_DATABASE", typeof(int));
                FormsInfo.Columns.Add("LINK_FORM", typeof(int));
                FormsInfo.Columns.Add("KIND", typeof(string));
                FormsInfo.Columns.Add("LINK", typeof(int));
                FormsInfo.Columns.Add("NAME", typeof(string));
                FormsInfo.Columns.Add("TEMPLATE_NAME", typeof(string));
            }
            FormsInfo.Rows.Add(info.DataSourceID, info.FormLink, kind, link, name, templateName);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
