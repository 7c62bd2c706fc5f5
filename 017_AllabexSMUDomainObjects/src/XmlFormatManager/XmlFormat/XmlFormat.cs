/*
 * Base for handlers that each own one XML element and sit in a tree. Constructing a handler
 * attaches it to its parent's child list, and subclasses implement Processing to produce a result.
 * Static helpers add DataSet rows and copy whole DataSets into database temp tables.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.XML;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat
{
    public abstract class XmlFormat : ParentXmlFormat, IXmlFormat, IParentXmlFormat
    {
        public abstract XmlProcessingResult Processing();
        public XmlDocumentProcessing DocumentProcessing { get; private set; }
        public IParentXmlFormat ParentFormat { get; private set; }
        public XmlElement Element { get; protected set; }

        public SessionLogger Logger { get { return DocumentProcessing.ProcessingContext.Logger; } }

        protected XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            DocumentProcessing = documentProcessing;
            ParentFormat = parentFormat;
            // A null parent marks a root. The handler is added to its parent before Element is set
            // and before subclass constructors run.
            if (ParentFormat != null) ParentFormat.ChildFormats.Add(this);
            Element = element;
        }

        /// <summary>
        /// For each table, creates a temp table and inserts all of its rows. Column definitions
        /// take the form "name type null"; for example, column " Code " becomes "Code &lt;type&gt;
        /// null" with the mapped type in lowercase. Row values go in, in column order, from
        /// ItemArray.
        /// </summary>
        protected static void CreateTempTable(CommandArguments arguments, DbConnection connection, DataSet data)
        {
            foreach (var table in data.Tables.Cast<DataTable>())
            {
                var columns = table.Columns.Cast<DataColumn>().Select(column =>
                {
                    var columnType = Utilities.GetDbValueType(arguments.DataSourceType, column.DataType);
                    return string.Format("{0} {1} null", column.ColumnName.Trim(), columnType.ToLower());
                }).ToArray();
                // The insert uses the name returned here, not table.TableName.
                var tableName = Utilities.CreateTempTable(table.TableName, arguments, connection, columns);
                var rows = table.Rows.Cast<DataRow>().Select(row => row.ItemArray).ToList();
                Utilities.InsertValues(tableName, arguments, connection, columns, rows);
            }
        }

        protected static void NewRow(DataSet data)
        {
            foreach (var table in data.Tables.Cast<DataTable>())
            {
                table.Rows.Add(table.NewRow());
            }
        }

        /// <summary>
        /// Tables[tableName] gives null for an unknown name, so the table must exist.
        /// </summary>
        protected static DataRow NewRow(DataSet data, string tableName)
        {
            var table = data.Tables[tableName];
            return NewRow(table);
        }

        protected static DataRow NewRow(DataTable table)
        {
            var row = table.NewRow();
            table.Rows.Add(row);
            return row;
        }
    }
}
