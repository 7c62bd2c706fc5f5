using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;
using System.Data;
using System.Globalization;

namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// The model of the consolidation settings of report forms: the attributes dictionary and the data of the forms the screen edits.
    /// The attributes are read by dbo.report_svod_attributes_get, the attributes of a form by
    /// dbo.report_form_attributes_get and its tables by dbo.report_form_tables_get.
    /// </summary>
    public class ReportSvodSettingsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The attributes the consolidation settings are chosen by (LINK_ATTRIBUTE, LINK_DICTION, TYPE_ATTRIBUTE, DICTION_COL_ORDER).</summary>
        public DataTable AttributesDictionary { get; set; }

        /// <summary>The data of the forms being set (among its tables FORM_ATTRIBUTES: LINK_FORM, LINK_ATTRIBUTE).</summary>
        public DataSet Data { get; set; }

        /// <summary>Loads the attributes dictionary and the attributes of the form <paramref name="formLink"/> (table FORM_ATTRIBUTES of <see cref="Data"/>).</summary>
        public void LoadFormData(int formLink)
        {
            var attributes = Load("dbo.report_svod_attributes_get", null);
            // The dictionary column of an attribute is chosen by its order kept as a byte (0: the code column).
            var order = new DataColumn("DICTION_COL_ORDER_BYTE", typeof(byte));
            attributes.Columns.Add(order);
            foreach (DataRow row in attributes.Rows)
                row[order] = row["DICTION_COL_ORDER"] is System.DBNull ? (byte)0 : System.Convert.ToByte(row["DICTION_COL_ORDER"], CultureInfo.InvariantCulture);
            attributes.Columns.Remove("DICTION_COL_ORDER");
            order.ColumnName = "DICTION_COL_ORDER";
            attributes.AcceptChanges();
            AttributesDictionary = attributes;
            PutTable("FORM_ATTRIBUTES", Load("dbo.report_form_attributes_get", formLink));
        }

        /// <summary>Loads the tables of the form <paramref name="formLink"/> (table FORM_TABLES of <see cref="Data"/>).</summary>
        public void LoadFormTables(int formLink)
        {
            PutTable("FORM_TABLES", Load("dbo.report_form_tables_get", formLink));
        }

        private DataTable Load(string procedure, int? formLink)
        {
            var identifier = new LoadDataIdentifier { StoredProcedure = procedure };
            if (formLink.HasValue)
                identifier.StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_form", formLink } };
            return new LoadDataProxy().GetDataTableAsync(DataSource, identifier).GetAwaiter().GetResult();
        }

        private void PutTable(string name, DataTable table)
        {
            if (Data == null)
                Data = new DataSet();
            if (Data.Tables.Contains(name))
                Data.Tables.Remove(name);
            table.DataSet?.Tables.Remove(table);
            table.TableName = name;
            Data.Tables.Add(table);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
