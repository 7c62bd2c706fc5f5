using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the filters of the expenditure codes (CSR) (the entity it is opened with): the records of the base dictionary list
    /// with their own columns FORM_CODE, ORGANIZATION, BUDGET (dbo.csr_filter_get, written by dbo.csr_filter_save),
    /// with the organisations (<see cref="Organizations"/>, dbo.csr_filter_organizations_get) and the budgets (<see cref="Budgets"/>,
    /// dbo.csr_filter_budgets_get) each filter applies to; their changes are written back through dbo.csr_filter_links_save (the
    /// changed rows as XML). The first column of both holds the filter's link and is named as the records name it (<see cref="BaseDictionaryModel.CloseCode"/>).
    /// </summary>
    public class DictionaryCSRFilterModel : BaseDictionaryModel
    {
        private const string LINK_FILTER_FIELD = "link_csr_filter";

        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryCSRFilterModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The organisations of the filters (the filter's link, LINK_ORGANIZATION).</summary>
        public DataTable Organizations { get; private set; }

        /// <summary>The budgets of the filters (the filter's link, LINK_BUDGET).</summary>
        public DataTable Budgets { get; private set; }

        /// <summary>Loads the filters, then their organisations and budgets.</summary>
        public override async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            await base.ReloadAsync(outcomeIdentifier, cancellationToken).ConfigureAwait(false);
            Organizations = await ReadAsync("dbo.csr_filter_organizations_get", "tabOrganizations", cancellationToken).ConfigureAwait(false);
            Budgets = await ReadAsync("dbo.csr_filter_budgets_get", "tabBudgets", cancellationToken).ConfigureAwait(false);
        }

        private async Task<DataTable> ReadAsync(string procedure, string tableName, CancellationToken cancellationToken)
        {
            var table = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier { StoredProcedure = procedure },
                cancellationToken, true).ConfigureAwait(false);
            table.TableName = tableName;
            table.Columns[0].ColumnName = CloseCode;
            return table;
        }

        /// <summary>
        /// Removes from the filter <paramref name="filterLink"/> the organisations (<paramref name="organizations"/> true) or the
        /// budgets (false) of the links given.
        /// </summary>
        public void RemoveTableLinks(int filterLink, bool organizations, List<int> links)
        {
            var table = organizations ? Organizations : Budgets;
            string linkColumn = organizations ? "LINK_ORGANIZATION" : "LINK_BUDGET";
            foreach (DataRow row in table.Select(string.Format("[{0}] = {1}", CloseCode, filterLink)))
            {
                if (links.Contains(Convert.ToInt32(row[linkColumn])))
                    row.Delete();
            }
        }

        /// <summary>Writes the filters, then the changed organisations and budgets of the filters (dbo.csr_filter_links_save).</summary>
        public override async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var result = await base.SaveAsync(saveParameters, cancellationToken).ConfigureAwait(false);
            if (result.ErrorID != 0 || Organizations == null)
                return result;

            var changes = new DataSet("CsrFilter");
            foreach (var table in new[] { Organizations, Budgets })
            {
                var changed = table.GetChanges() ?? table.Clone();
                changed.Columns[0].ColumnName = LINK_FILTER_FIELD;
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
                StoredProcedure = "dbo.csr_filter_links_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_xdata", changes.GetXml() } }
            }, cancellationToken, true).ConfigureAwait(false);
            Organizations.AcceptChanges();
            Budgets.AcceptChanges();
            return result;
        }

        /// <summary>The read of the records with their own columns (FORM_CODE, ORGANIZATION, BUDGET): dbo.csr_filter_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.csr_filter_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.csr_filter_save.</summary>
        protected override string SaveProcedure => "dbo.csr_filter_save";
    }
}
