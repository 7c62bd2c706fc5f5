using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the structure of a report form (the form designer): what it was opened for (a new
    /// form is copied from <see cref="CopyLink"/>), the tables of the form's description (the form, its
    /// print forms, the attributes of the form, its tables and columns, the fills, the budgets, the
    /// static cells, the autofill, the files, the formats) and the dictionary of the attributes.
    /// </summary>
    public class ReportStructModel : ISimpleModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        public ReportStructModel()
        {
        }

        public ReportStructModel(ReportStructIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
            CopyLink = identifier != null ? identifier.LinkCopyFrom : null;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the designer was opened for.</summary>
        public ReportStructIdentifier OutcomeIdentifier { get; set; }

        /// <summary>What the model loaded, as a view shows it (the pickers of attributes read the identifier beside it).</summary>
        public object Outcome { get; set; }

        Allabex.Core.Identifiers.IOutcomeIdentifier Allabex.Core.DomainModels.IOutcomeInfo.OutcomeIdentifier
        {
            get { return OutcomeIdentifier; }
            set { OutcomeIdentifier = (ReportStructIdentifier)value; }
        }

        /// <summary>The form a new one is copied from (null once copied).</summary>
        public int? CopyLink { get; set; }

        /// <summary>The form is exported to the data source it is made in.</summary>
        public bool IsExport2DataSource { get; set; }

        /// <summary>The form is in development.</summary>
        public bool IsDevelop { get; set; }

        /// <summary>Delete without asking.</summary>
        public bool ForceDelete { get; set; }

        public DataTable TabForm { get; set; }

        public DataTable TabFormPrint { get; set; }

        public DataTable TabAttributeTable { get; set; }

        public DataTable TabAttributeFormSelf { get; set; }

        public DataTable TabAttributeForm { get; set; }

        public DataTable TabAttributeCol { get; set; }

        public DataTable TabColFill { get; set; }

        public DataTable TabColBudget { get; set; }

        public DataTable TabCellStatic { get; set; }

        public DataTable TabAutofill { get; set; }

        public DataTable TabFiles { get; set; }

        public DataTable FormatDescription { get; set; }

        public DataTable FormatList { get; set; }

        public DataTable AttributesDictionary { get; set; }

        /// <summary>The tables of the form, each with its structure.</summary>
        public ReportTableStructCollection ReportTables { get; } = new ReportTableStructCollection();

        /// <summary>The names of the print templates of the form.</summary>
        public List<string> TemplatesValues { get; } = new List<string>();

        /// <summary>The connection settings of the data source the form is made in.</summary>
        public Allabex.DbClient.ConnectionSettings ConnectionSettings
        {
            get { return DataSource != null ? DataSource.ConnectionSettings : null; }
        }

        /// <summary>Adds a new print template of the form (a new, negative LINK_PRINT_FORM) to <see cref="TabFormPrint"/>, in edit.</summary>
        public DataRow NewPrintTemplate()
        {
            var row = TabFormPrint.NewRow();
            row["LINK_PRINT_FORM"] = SvodConstants.GetFakeLink();
            if (TabFormPrint.Columns.Contains("LINK_FORM") && TabForm != null && TabForm.Rows.Count > 0)
                row["LINK_FORM"] = TabForm.Rows[0]["LINK_FORM"];
            TabFormPrint.Rows.Add(row);
            row.BeginEdit();
            return row;
        }

        /// <summary>Adds the attribute picked (LINK_ATTRIBUTE) to the attributes the tasks of the form are given by, once.</summary>
        public void ModifyFormTaskAttribute(IDictionary<string, object> attribute)
        {
            var link = Convert.ToInt32(attribute["LINK_ATTRIBUTE"]);
            if (TabAttributeForm.Select(string.Format("[LINK_ATTRIBUTE] = {0}", link)).Length > 0)
                return;
            var row = TabAttributeForm.NewRow();
            row["LINK_ATTRIBUTE"] = link;
            if (TabAttributeForm.Columns.Contains("LINK_FORM") && TabForm != null && TabForm.Rows.Count > 0)
                row["LINK_FORM"] = TabForm.Rows[0]["LINK_FORM"];
            TabAttributeForm.Rows.Add(row);
        }

        /// <summary>Puts the form into the group of forms <paramref name="group"/> the user picked.</summary>
        public void ModifyFormGroup(IDictionary<string, object> group)
        {
            throw new System.NotSupportedException("How the designer keeps the groups of the form it edits is shown in no part.");
        }

        /// <summary>Marks the table <paramref name="tableLink"/> deleted from the form's structure.</summary>
        public void DeleteTableFromReportStruct(int tableLink)
        {
            foreach (var table in ReportTables.AllTables.Where(t => t.TableLink == tableLink))
                table.WasDeleted = true;
        }

        /// <summary>
        /// Saves a converted print template under <paramref name="templateName"/>; the form in which a converted
        /// template is stored is shown in no file.
        /// </summary>
        public static SvodSaveResult SaveTemplate(IBackgroundHandler bgHandler, string templateName, object template, Allabex.DbClient.ConnectionSettings connectionSettings)
        {
            throw new NotSupportedException("Формат хранения преобразованного печатного шаблона не известен.");
        }

        /// <summary>
        /// Copies the print templates of the form <paramref name="formLink"/> from <paramref name="dataSource"/> to
        /// the databases <paramref name="targets"/>.
        /// </summary>
        public static void TrySyncTemplates(IBackgroundHandler bgHandler, int formLink, DataSource dataSource, List<DataSource> targets)
        {
            throw new NotSupportedException("The copying of a form's print templates between databases is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}

