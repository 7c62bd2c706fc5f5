using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.RRO
{
    /// <summary>
    /// The list of the regulatory acts of the registers of expenditure obligations (entities DICTIONARY_RRO_NPA_ZATO, DICTIONARY_RRO_FED_NPA, DICTIONARY_RRO_SUB_NPA, DICTIONARY_RRO_MO_NPA): the records of the base dictionary list with the organisations of the acts (dbo.rro_npa_get).
    /// </summary>
    [KnownEntityID("DICTIONARY_RRO_NPA_ZATO")]
    [KnownEntityID("DICTIONARY_RRO_FED_NPA")]
    [KnownEntityID("DICTIONARY_RRO_SUB_NPA")]
    [KnownEntityID("DICTIONARY_RRO_MO_NPA")]
    public class DictionaryRRONpaModel : BaseDictionaryModel
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        private readonly LoadDataProxy m_loadDataProxy;

        public DictionaryRRONpaModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The records of the acts (LINK_DICTION_ROW_HISTORY, LINK_ORGANIZATION, ORG_NAME ...).</summary>
        public DataTable DataTable => Data;

        /// <summary>The read of the acts with the columns of their organisations (LINK_DICTION_ROW_HISTORY, LINK_ORGANIZATION, ORG_NAME): dbo.rro_npa_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.rro_npa_get";
            return identifier;
        }

        /// <summary>The name of the organisation <paramref name="organizationLink"/> (dbo.get_dict_organizations; none: null).</summary>
        public string GetOrganizationName(int organizationLink)
        {
            var table = m_loadDataProxy.GetDictOrganizationsAsync(DictionaryDataSource, organizationLink, null).GetAwaiter().GetResult();
            return table.Rows.Count == 0 ? null : System.Convert.ToString(table.Rows[0]["name"]);
        }

        /// <summary>
        /// Writes the organisation of the act <paramref name="row"/> at once (dbo.rro_npa_item_save:
        /// LINK_DICTION_ROW_HISTORY, LINK_ORGANIZATION) and takes the row as saved.
        /// </summary>
        public void SaveNpaItem(DataRow row)
        {
            SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.rro_npa_item_save",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                {
                    { "link_diction_row_history", System.Convert.ToInt32(row["LINK_DICTION_ROW_HISTORY"]) },
                    { "link_organization", row["LINK_ORGANIZATION"] is System.DBNull ? null : System.Convert.ToInt32(row["LINK_ORGANIZATION"]) }
                }
            }).GetAwaiter().GetResult();
            row.AcceptChanges();
        }

        /// <summary>Runs the SQL script <paramref name="script"/> on the data source of the list.</summary>
        public void ExecuteScript(string script)
        {
            var arguments = new CommandArguments(DictionaryDataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.Text, script);
        }
    }
}
