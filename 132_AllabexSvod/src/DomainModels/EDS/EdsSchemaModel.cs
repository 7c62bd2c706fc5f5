using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.EDS
{
    /// <summary>
    /// A scheme of the electronic signature being edited: its record (dbo.eds_schema_get, table
    /// tabEdsSchema), the forms (dbo.eds_schema_form_get, tabEdsSchemaForm) and the budgets and
    /// organisations (dbo.eds_schema_budget_get, tabEdsSchemaBudget) it holds for; written back through
    /// dbo.eds_schema_save (the data set as XML). A copy is saved as a new scheme.
    /// </summary>
    public class EdsSchemaModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public EdsSchemaModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        public EdsSchemaIdentifier OutcomeIdentifier => Identifier as EdsSchemaIdentifier;

        /// <summary>Reads the scheme, its forms and its budgets.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var data = new DataSet("EdsSchema");
            data.Tables.Add(Read("dbo.eds_schema_get", "tabEdsSchema"));
            data.Tables.Add(Read("dbo.eds_schema_form_get", "tabEdsSchemaForm"));
            data.Tables.Add(Read("dbo.eds_schema_budget_get", "tabEdsSchemaBudget"));
            Outcome = new RelationalOutcome { Data = data };
        }

        private DataTable Read(string procedure, string tableName)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_schema_link", OutcomeIdentifier.SchemaLink.ToString() } }
            }, default, true).GetAwaiter().GetResult().Copy();
            table.TableName = tableName;
            foreach (DataColumn column in table.Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
            return table;
        }

        /// <summary>Writes the scheme, its forms and its budgets.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            var saved = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.eds_schema_save",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_schema_link", OutcomeIdentifier.SchemaLink.ToString() },
                    { "v_copy", OutcomeIdentifier.CopySchema ? "1" : "0" },
                    { "v_xdata", Outcome.Data.GetXml() }
                }
            }).GetAwaiter().GetResult();
            // the link the procedure returns: a new or copied item is that one from now on, so a second save updates it
            OutcomeIdentifier.SchemaLink = Convert.ToInt32(saved.Tables[0].Rows[0][0]);
            OutcomeIdentifier.CopySchema = false;
            Outcome.Data.AcceptChanges();
            return new SvodSaveResult();
        }
    }
}
