using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the dates of the regulations of the forms (entity DICTIONARY_REGULATIONS_DATE): the records of the base dictionary list
    /// with their own columns FORM_LIST, PPP, ORG_TYPE, BUDGET_CODE (dbo.regulations_date_get), with, for each record (LINK_UP),
    /// the forms it applies to (<see cref="Forms"/>, dbo.regulations_date_forms_get), the values of the attributes of those forms
    /// (<see cref="FormAttributes"/>, dbo.regulations_date_form_attributes_get) and the PPP codes of its organisations
    /// (<see cref="PPPCodes"/>, dbo.regulations_date_ppp_get); the three and the records' own columns are written back through
    /// dbo.regulations_date_details_save (the changed rows as XML). The attributes come from dbo.report_svod_attributes_get.
    /// </summary>
    [KnownEntityID("DICTIONARY_REGULATIONS_DATE")]
    public class DictionaryRegulationsDateModel : BaseDictionaryModel
    {
        private const string LINK_UP_FIELD = "LINK_UP";
        private const string FORM_ROW_LINK_FIELD = "FORM_ROW_LINK";

        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryRegulationsDateModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The forms of the records (LINK_UP, LINK_FORM, CODE, NAME, FORM_ROW_LINK, ATTRIBUTES).</summary>
        public DataTable Forms { get; private set; }

        /// <summary>The attributes' values of the forms (LINK_UP, FORM_ROW_LINK, FORM_CODE, LINK_ATTRIBUTE, NAME, LINK_DICTION, DICTION_COL_ORDER, VALUE).</summary>
        public DataTable FormAttributes { get; private set; }

        /// <summary>The PPP codes of the records' organisations (LINK_UP, CODE, LINK_ORGANIZATION, LINK_BUDGET).</summary>
        public DataTable PPPCodes { get; private set; }

        /// <summary>The attributes' dictionary (LINK_ATTRIBUTE, NAME, LINK_DICTION, DICTION_COL_ORDER ...).</summary>
        public DataTable AttributesDictionary { get; private set; }

        /// <summary>The rows of <see cref="Forms"/> and <see cref="FormAttributes"/> being edited (their edits end before the save).</summary>
        public List<DataRow> CurrentEditableRows { get; } = new List<DataRow>();

        /// <summary>Loads the records, then their forms, the attributes of the forms, the PPP codes and the attributes' dictionary.</summary>
        public override async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            await base.ReloadAsync(outcomeIdentifier, cancellationToken).ConfigureAwait(false);
            CurrentEditableRows.Clear();
            Forms = await ReadAsync("dbo.regulations_date_forms_get", "tabForms", cancellationToken).ConfigureAwait(false);
            FormAttributes = await ReadAsync("dbo.regulations_date_form_attributes_get", "tabFormAttributes", cancellationToken).ConfigureAwait(false);
            PPPCodes = await ReadAsync("dbo.regulations_date_ppp_get", "tabPPP", cancellationToken).ConfigureAwait(false);
            AttributesDictionary = await ReadAsync("dbo.report_svod_attributes_get", "tabAttributes", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>The read of the records with their own columns (FORM_LIST, PPP, ORG_TYPE, BUDGET_CODE): dbo.regulations_date_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.regulations_date_get";
            return identifier;
        }

        private async Task<DataTable> ReadAsync(string procedure, string tableName, CancellationToken cancellationToken)
        {
            var table = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier { StoredProcedure = procedure },
                cancellationToken, true).ConfigureAwait(false);
            table.TableName = tableName;
            return table;
        }

        /// <summary>The attribute of the attributes' dictionary with the link given.</summary>
        public AttributeDescription GetAttributeDescription(int attributeLink)
        {
            return new AttributeDescription(AttributesDictionary.Select(string.Format("[{0}]={1}", SvodFields.ATTRIBUTE_LINK_FIELD, attributeLink))[0]);
        }

        /// <summary>
        /// The value an attribute of a form just added shows: none yet (it is chosen afterwards, from the attribute's
        /// dictionary), so the attribute must exist in the dictionary and the value is empty.
        /// </summary>
        public object GetAttributeDisplayValue(int attributeLink)
        {
            GetAttributeDescription(attributeLink);
            return DBNull.Value;
        }

        /// <summary>
        /// Copies the form row with the link given, with its attributes' rows, under a new (fake) link and returns that link.
        /// </summary>
        public int CopyFormRow(int formRowLink)
        {
            int newLink = SvodConstants.GetFakeLink();
            string filter = string.Format("[{0}]={1}", FORM_ROW_LINK_FIELD, formRowLink);
            foreach (var table in new[] { Forms, FormAttributes })
            {
                foreach (DataRow source in table.Select(filter))
                {
                    var copy = table.NewRow();
                    copy.ItemArray = source.ItemArray;
                    copy[FORM_ROW_LINK_FIELD] = newLink;
                    table.Rows.Add(copy);
                    CurrentEditableRows.Add(copy);
                }
            }
            return newLink;
        }

        /// <summary>Fills the attributes' summary of the form row with the link given (see <see cref="SetFormAttributeField(DataRow)"/>).</summary>
        public void SetFormAttributeField(int formRowLink)
        {
            foreach (DataRow form in Forms.Select(string.Format("[{0}]={1}", FORM_ROW_LINK_FIELD, formRowLink)))
                SetFormAttributeField(form);
        }

        /// <summary>
        /// Sets ATTRIBUTES of the form row to its attributes' values ("name: value" joined by "; ", those with a value) and FORM_LIST of
        /// its record to the record's forms ("code (attributes)" joined by ", ").
        /// </summary>
        public void SetFormAttributeField(DataRow formRow)
        {
            string attributes = string.Join("; ", FormAttributes.Select(string.Format("[{0}]={1}", FORM_ROW_LINK_FIELD, formRow[FORM_ROW_LINK_FIELD]))
                .Where(a => a[SvodFields.VALUE_FIELD] != DBNull.Value && Convert.ToString(a[SvodFields.VALUE_FIELD]) != string.Empty)
                .Select(a => string.Format("{0}: {1}", a[SvodFields.NAME_FIELD], a[SvodFields.VALUE_FIELD])));
            formRow["ATTRIBUTES"] = attributes;

            var record = GetRowByLink(Convert.ToInt32(formRow[LINK_UP_FIELD]));
            if (record == null)
                return;
            record["FORM_LIST"] = string.Join(", ", Forms.Select(string.Format("[{0}]={1}", LINK_UP_FIELD, formRow[LINK_UP_FIELD]))
                .Select(f => string.IsNullOrEmpty(Convert.ToString(f["ATTRIBUTES"]))
                    ? Convert.ToString(f["CODE"])
                    : string.Format("{0} ({1})", f["CODE"], f["ATTRIBUTES"])));
        }

        /// <summary>
        /// Writes the records, then the changed forms, attributes and PPP codes and the records' own columns
        /// (dbo.regulations_date_details_save).
        /// </summary>
        public override async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            foreach (var row in CurrentEditableRows.Where(r => r.RowState != DataRowState.Detached && r.RowState != DataRowState.Deleted))
                row.EndEdit();
            var records = Data?.GetChanges() ?? new DataTable();
            records.TableName = "tabBaseDictionary";
            var result = await base.SaveAsync(saveParameters, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID != 0 || Forms == null)
                return result;

            var changes = new DataSet("RegulationsDate");
            foreach (var table in new[] { Forms, FormAttributes, PPPCodes, records })
            {
                var changed = table.GetChanges() ?? table.Clone();
                foreach (DataColumn column in changed.Columns)
                    column.ColumnName = column.ColumnName.ToLowerInvariant();
                changed.Columns.Add("row_state", typeof(string));
                foreach (DataRow row in changed.Rows)
                {
                    var state = row.RowState.ToString();
                    if (row.RowState == DataRowState.Deleted)
                        row.RejectChanges();
                    row["row_state"] = state;
                }
                changes.Tables.Add(changed);
            }
            await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.regulations_date_details_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_xdata", changes.GetXml() } }
            }, cancellationToken, true).ConfigureAwait(false);
            Forms.AcceptChanges();
            FormAttributes.AcceptChanges();
            PPPCodes.AcceptChanges();
            CurrentEditableRows.Clear();
            return result;
        }
    }
}
