using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.RouteAgreement
{
    /// <summary>
    /// An approval route: its description, approvers, forms with their attribute values and table
    /// settings, and its budget tree (dbo.route_agreement_get, dbo.route_agreement_users_get,
    /// dbo.route_agreement_forms_get, dbo.route_agreement_form_attributes_get,
    /// dbo.route_agreement_form_types_get, dbo.route_agreement_form_type_objects_get,
    /// dbo.route_agreement_budgets_get; the attributes from dbo.report_svod_attributes_get); the whole
    /// route is written back through dbo.route_agreement_save (the data as XML). Its entity is the routes'
    /// list (ROUTE_AGREEMENT), which a saved route reloads: the commands open the route with its link only.
    /// </summary>
    [KnownEntityID("ROUTE_AGREEMENT")]
    public class RouteAgreementEditModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public RouteAgreementEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        public new RouteAgreementEditIdentifier Identifier => base.Identifier as RouteAgreementEditIdentifier;

        public RouteAgreementEditIdentifier OutcomeIdentifier => Identifier;

        /// <summary>The route's single description row (name, statuses, curator).</summary>
        public DataTable RouteDescription { get; private set; }

        public DataTable RouteUsers { get; private set; }

        public DataTable RouteForms { get; private set; }

        public DataTable RouteFormsAttribute { get; private set; }

        /// <summary>The tables of the route's forms set up in the route.</summary>
        public DataTable RouteFormsTables { get; private set; }

        /// <summary>The dictionary codes chosen for each table of <see cref="RouteFormsTables"/>.</summary>
        public DataTable RouteFormTableCheckObjects { get; private set; }

        public DataTable RouteBudgetTree { get; private set; }

        /// <summary>The attributes' dictionary (LINK_ATTRIBUTE, NAME, LINK_DICTION, DICTION_COL_ORDER ...).</summary>
        public DataTable AttributesDictionary { get; private set; }

        private IEnumerable<DataTable> RouteTables => new[] { RouteDescription, RouteUsers, RouteForms, RouteFormsAttribute, RouteFormsTables, RouteFormTableCheckObjects, RouteBudgetTree };

        /// <summary>
        /// Reads the route (for a copy: the route copied, as new rows of the new route) and the
        /// attributes' dictionary; a new route gets an empty description row.
        /// </summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            int link = Identifier.CopyLink ?? Identifier.RouteAgreementLink;
            RouteDescription = Read("dbo.route_agreement_get", "tabDescription", link);
            RouteUsers = Read("dbo.route_agreement_users_get", "tabUsers", link);
            RouteForms = Read("dbo.route_agreement_forms_get", "tabForms", link);
            RouteFormsAttribute = Read("dbo.route_agreement_form_attributes_get", "tabFormAttributes", link);
            RouteFormsTables = Read("dbo.route_agreement_form_types_get", "tabFormTypes", link);
            RouteFormTableCheckObjects = Read("dbo.route_agreement_form_type_objects_get", "tabFormTypeObjects", link);
            RouteBudgetTree = Read("dbo.route_agreement_budgets_get", "tabBudgets", link);
            AttributesDictionary = Read("dbo.report_svod_attributes_get", "tabAttributes", null);

            if (Identifier.CopyLink.HasValue)
            {
                foreach (var table in RouteTables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (table.Columns.Contains(SvodFields.ROUTE_AGREEMENT_LINK_FIELD))
                            row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = Identifier.RouteAgreementLink;
                        row.AcceptChanges();
                        row.SetAdded();
                    }
                }
            }
            if (RouteDescription.Rows.Count == 0)
            {
                var row = RouteDescription.NewRow();
                row[SvodFields.ROUTE_AGREEMENT_LINK_FIELD] = Identifier.RouteAgreementLink;
                RouteDescription.Rows.Add(row);
            }
        }

        private DataTable Read(string procedure, string tableName, int? link)
        {
            var identifier = new LoadDataIdentifier { StoredProcedure = procedure };
            if (link.HasValue)
                identifier.StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_route_agreement", link } };
            var table = m_loadDataProxy.GetDataTableAsync(DataSource, identifier, default, true).GetAwaiter().GetResult();
            table.TableName = tableName;
            // the screen edits the rows read (the description's curator and statuses among them)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            return table;
        }

        /// <summary>The attribute of the attributes' dictionary with the link given.</summary>
        public AttributeDescription GetAttributeDescription(int attributeLink)
        {
            return new AttributeDescription(AttributesDictionary.Select(String.Format("[{0}]={1}", SvodFields.ATTRIBUTE_LINK_FIELD, attributeLink))[0]);
        }

        /// <summary>
        /// Copies the form row of the route with the link given, with its attribute rows, under a new
        /// (fake) link and returns that link.
        /// </summary>
        public int CopyFormRow(int routeFormLink)
        {
            int newLink = SvodConstants.GetFakeLink();
            string filter = String.Format("[{0}]={1}", SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD, routeFormLink);
            foreach (var table in new[] { RouteForms, RouteFormsAttribute })
            {
                foreach (DataRow source in table.Select(filter))
                {
                    var copy = table.NewRow();
                    copy.ItemArray = source.ItemArray;
                    copy[SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD] = newLink;
                    table.Rows.Add(copy);
                }
            }
            return newLink;
        }

        /// <summary>
        /// Sets the ATTRIBUTES field of the form row with the link given to its attributes' values
        /// ("name: value" joined by "; "; empty when none has a value).
        /// </summary>
        public void SetFormAttributeField(int routeFormLink)
        {
            string filter = String.Format("[{0}]={1}", SvodFields.ROUTE_AGREEMENT_FORM_LINK_FIELD, routeFormLink);
            string attributes = String.Join("; ", RouteFormsAttribute.Select(filter)
                .Where(a => a[SvodFields.VALUE_FIELD] != DBNull.Value && Convert.ToString(a[SvodFields.VALUE_FIELD]) != String.Empty)
                .Select(a => String.Format("{0}: {1}", a[SvodFields.NAME_FIELD], a[SvodFields.VALUE_FIELD])));
            foreach (DataRow form in RouteForms.Select(filter))
                form["ATTRIBUTES"] = attributes;
        }

        /// <summary>Writes the whole route; a new route gets its link from the database.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            var data = new DataSet("RouteAgreement");
            foreach (var table in RouteTables)
            {
                var copy = table.Copy();
                foreach (DataColumn column in copy.Columns)
                    column.ColumnName = column.ColumnName.ToLowerInvariant();
                data.Tables.Add(copy);
            }
            var result = m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.route_agreement_save",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_route_agreement", Identifier.RouteAgreementLink } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_xdata", data.GetXml() } }
            }, default, true).GetAwaiter().GetResult();
            Identifier.RouteAgreementLink = Convert.ToInt32(result.Rows[0][0]);
            Identifier.CopyLink = null;
            Build(null);
            return new SvodSaveResult();
        }
    }
}
