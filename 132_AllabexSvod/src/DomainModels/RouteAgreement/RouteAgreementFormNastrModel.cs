using System;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.RouteAgreement
{
    /// <summary>
    /// The settings of one form of an approval route: the form's tables (dbo.route_agreement_form_tables_get),
    /// the route's form tables (<see cref="Types"/>, dbo.route_agreement_form_types_get) and the dictionary
    /// codes chosen for each (<see cref="NastrData"/>, dbo.route_agreement_form_type_objects_get). Nothing is
    /// written here: the route screen takes both tables over and saves them with the route.
    /// </summary>
    public class RouteAgreementFormNastrModel : BaseModel, ISimpleModel
    {
        public const string LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK_FIELD = "LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK";

        private const string LINK_TABLE_FIELD = "LINK_TABLE";

        private readonly LoadDataProxy m_loadDataProxy;

        public RouteAgreementFormNastrModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public new RouteAgreementFormNastrIdentifier Identifier => base.Identifier as RouteAgreementFormNastrIdentifier;

        public RouteAgreementFormNastrIdentifier OutcomeIdentifier => Identifier;

        /// <summary>The tables of the form (LINK_TABLE, NAME, LINK_DICTION_SIDEWALL ...).</summary>
        public DataTable FormTables { get; private set; }

        /// <summary>The route's form tables; each table of this form has a row.</summary>
        public DataTable Types { get; private set; }

        /// <summary>The dictionary codes chosen for the rows of <see cref="Types"/>.</summary>
        public DataTable NastrData { get; private set; }

        /// <summary>Reads the tables; a table of the form with no row in <see cref="Types"/> gets a new one.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            FormTables = Read("dbo.route_agreement_form_tables_get", "tabFormTables", "v_link_form", Identifier.FormLink);
            Types = Read("dbo.route_agreement_form_types_get", "tabFormTypes", "v_link_route_agreement", Identifier.RouteAgreementLink);
            NastrData = Read("dbo.route_agreement_form_type_objects_get", "tabFormTypeObjects", "v_link_route_agreement", Identifier.RouteAgreementLink);
            foreach (DataRow table in FormTables.Rows)
            {
                if (Types.Select(String.Format("[{0}] = {1} AND [{2}] = {3}", SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD, Identifier.RouteAgreementFormLink, LINK_TABLE_FIELD, table[LINK_TABLE_FIELD])).Length == 0)
                {
                    var row = Types.NewRow();
                    row[LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK_FIELD] = SvodConstants.GetFakeLink();
                    row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = Identifier.RouteAgreementLink;
                    row[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD] = Identifier.RouteAgreementFormLink;
                    row[LINK_TABLE_FIELD] = table[LINK_TABLE_FIELD];
                    Types.Rows.Add(row);
                }
            }
        }

        private DataTable Read(string procedure, string tableName, string parameter, int link)
        {
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { parameter, link } }
            }, default, true).GetAwaiter().GetResult();
            table.TableName = tableName;
            return table;
        }

        /// <summary>Nothing to write: the route screen saves the settings with the route.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            return new SvodSaveResult();
        }
    }
}
