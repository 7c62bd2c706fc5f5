using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The card of a template of the consolidation (<see cref="SvodTemplateDictionaryEditIdentifier"/>),
    /// read by dbo.svod_template_get (five result sets: the template with its form, budget and
    /// organisation; its related forms; its budgets and organisations; its users; the values of its
    /// form's attributes; a new one copies the copied one's, without its link) and written by
    /// dbo.svod_template_save (the data set as XML). The values of the attributes are kept as rows of
    /// one column per attribute (named by its link) and its text column ("&lt;link&gt;_TEXT"); the data
    /// base keeps them one value a line (ROW_INDEX, LINK_ATTRIBUTE, VALUE, VALUE_TEXT).
    /// </summary>
    public class SvodTemplateDictionaryEditModel : BaseModel, ISimpleModel
    {
        /// <summary>The column of the tables of the card that holds the link of the template.</summary>
        public const string TEMPLATE_LINK_COLUMN = "LINK_TEMPLATE";

        private readonly LoadDataProxy m_loadDataProxy;

        public SvodTemplateDictionaryEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public SvodTemplateDictionaryEditIdentifier OutcomeIdentifier => (SvodTemplateDictionaryEditIdentifier)Identifier;

        /// <summary>The tables of the card (after <see cref="Build"/>).</summary>
        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        /// <summary>How the tables of the card are saved: their rows point to the template by <see cref="SvodEntity.CloseCode"/>.</summary>
        public SvodEntity SaveSchema { get; } = new SvodEntity { CloseCode = TEMPLATE_LINK_COLUMN };

        /// <summary>The attributes of the forms (after <see cref="Build"/>).</summary>
        public FormAttributesManager FormManager { get; private set; }

        /// <summary>The rows of the values of the attributes of the template's form.</summary>
        public DataTable AttributesTable => Outcome.Data.Tables[4];

        /// <summary>Reads the tables of the template (of the copied one for a new template) and the attributes' dictionary.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var link = OutcomeIdentifier.Link;
            var copy = link <= 0 && OutcomeIdentifier.CopyLink.HasValue;
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.svod_template_get",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "link_template", copy ? OutcomeIdentifier.CopyLink : link }
                }
            }).GetAwaiter().GetResult();
            var names = new[] { "tabTemplate", "tabTemplateForms", "tabTemplateBudgets", "tabTemplateUsers" };
            for (var i = 0; i < names.Length; i++)
            {
                data.Tables[i].TableName = names[i];
                foreach (DataColumn column in data.Tables[i].Columns)
                    column.ReadOnly = false;
                foreach (DataRow row in data.Tables[i].Rows)
                    row[TEMPLATE_LINK_COLUMN] = link;
            }
            var values = data.Tables[4];
            data.Tables.Remove(values);
            data.Tables.Add(ToRows(values, link));
            if (data.Tables[0].Rows.Count == 0)
            {
                var header = data.Tables[0].NewRow();
                header[TEMPLATE_LINK_COLUMN] = link;
                data.Tables[0].Rows.Add(header);
            }
            if (copy)
                data.Tables[0].Rows[0][TEMPLATE_LINK_COLUMN] = link;
            data.AcceptChanges();
            if (copy || link <= 0)
            {
                // a new template: every row is to be written
                foreach (DataTable table in data.Tables)
                    foreach (DataRow row in table.Rows)
                        row.SetAdded();
            }
            FormManager = new FormAttributesManager(m_loadDataProxy.GetDataTableAsync(DataSource,
                new LoadDataIdentifier { StoredProcedure = "dbo.report_svod_attributes_get" }).GetAwaiter().GetResult());
            Outcome = new RelationalOutcome { Data = data };
        }

        /// <summary>
        /// Gives the rows of the attributes' values a column (and its text column) for each attribute of
        /// the template's form (dbo.report_form_attributes_get) and, when no row is left, one empty row.
        /// </summary>
        public void PrepareFormAttributes(IBackgroundHandler backgroundHandler)
        {
            var header = Outcome.Data.Tables[0].Rows[0];
            var attributes = AttributesTable;
            if (header["LINK_FORM"] != DBNull.Value)
            {
                var formAttributes = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
                {
                    StoredProcedure = "dbo.report_form_attributes_get",
                    StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "link_form", Convert.ToInt32(header["LINK_FORM"]) } }
                }).GetAwaiter().GetResult();
                foreach (DataRow formAttribute in formAttributes.Rows)
                    AddAttributeColumns(attributes, Convert.ToInt32(formAttribute["LINK_ATTRIBUTE"]));
            }
            if (attributes.Rows.Cast<DataRow>().All(r => r.RowState == DataRowState.Deleted))
            {
                var row = attributes.NewRow();
                row[TEMPLATE_LINK_COLUMN] = header[TEMPLATE_LINK_COLUMN];
                attributes.Rows.Add(row);
            }
        }

        /// <summary>Writes the template and its tables (dbo.svod_template_save).</summary>
        public ISaveResult Save(object saveParameters)
        {
            var data = new DataSet();
            for (var i = 0; i < 4; i++)
                data.Tables.Add(Outcome.Data.Tables[i].Copy());
            data.Tables.Add(ToLines(AttributesTable));
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                EntityID = "SVOD_TEMPLATE",
                StoredProcedure = "dbo.svod_template_save",
                SaveData = data
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new or copied template is that one from now on, so a second save updates it
            if (result.ReportOutputTable?.Rows.Count > 0)
                Outcome.Data.Tables[0].Rows[0][TEMPLATE_LINK_COLUMN] = result.ReportOutputTable.Rows[0][0];
            if (result.ErrorID == 0)
                Outcome.Data.AcceptChanges();
            return result;
        }

        private static void AddAttributeColumns(DataTable table, int attributeLink)
        {
            var column = attributeLink.ToString();
            if (!table.Columns.Contains(column))
                table.Columns.Add(column, typeof(string));
            if (!table.Columns.Contains(column + "_TEXT"))
                table.Columns.Add(column + "_TEXT", typeof(string));
        }

        /// <summary>The lines of values (ROW_INDEX, LINK_ATTRIBUTE, VALUE, VALUE_TEXT) as rows of one column per attribute.</summary>
        private static DataTable ToRows(DataTable lines, int link)
        {
            var table = new DataTable("tabTemplateAttributes");
            table.Columns.Add(TEMPLATE_LINK_COLUMN, typeof(int));
            var rows = new SortedDictionary<int, DataRow>();
            foreach (DataRow line in lines.Rows)
            {
                var attributeLink = Convert.ToInt32(line["link_attribute"]);
                AddAttributeColumns(table, attributeLink);
                var index = Convert.ToInt32(line["row_index"]);
                DataRow row;
                if (!rows.TryGetValue(index, out row))
                {
                    row = table.NewRow();
                    row[TEMPLATE_LINK_COLUMN] = link;
                    rows.Add(index, row);
                }
                row[attributeLink.ToString()] = line["value"];
                row[attributeLink + "_TEXT"] = line["value_text"];
            }
            foreach (var row in rows.Values)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>The rows of the attributes' values as lines (ROW_INDEX, LINK_ATTRIBUTE, VALUE, VALUE_TEXT).</summary>
        private static DataTable ToLines(DataTable rows)
        {
            var lines = new DataTable("tabTemplateAttributes");
            lines.Columns.Add("ROW_INDEX", typeof(int));
            lines.Columns.Add("LINK_ATTRIBUTE", typeof(int));
            lines.Columns.Add("VALUE", typeof(string));
            lines.Columns.Add("VALUE_TEXT", typeof(string));
            var index = 0;
            foreach (DataRow row in rows.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                foreach (DataColumn column in rows.Columns)
                {
                    int attributeLink;
                    if (!int.TryParse(column.ColumnName, out attributeLink))
                        continue;
                    var text = rows.Columns.Contains(column.ColumnName + "_TEXT") ? row[column.ColumnName + "_TEXT"] : DBNull.Value;
                    lines.Rows.Add(index, attributeLink, row[column], text);
                }
                index++;
            }
            return lines;
        }
    }
}
