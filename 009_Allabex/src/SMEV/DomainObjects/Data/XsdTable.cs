/*
 * Maps an XSD element whose complex type is a sequence to a table, with one XsdColumn per sequence
 * element. Validate and GenerateData walk those columns in schema order, and XsdSchema calls them
 * once for each of its tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Schema;
using Allabex.Core.Utils;
using System.Collections.Generic;

namespace Allabex.Smev.DomainObjects.Data
{
    [Serializable]
    public class XsdTable
    {
        public string Name;
        public List<XsdColumn> Columns;

        public XsdTable(XmlSchemaElement xmlSchemaElement)
        {
            Name = xmlSchemaElement.Name;
            var complexType = xmlSchemaElement.ElementSchemaType as XmlSchemaComplexType;
            if (complexType == null)
                return;
            var sequence = complexType.ContentTypeParticle as XmlSchemaSequence;
            // Without a sequence, Columns stays null.
            if (sequence == null)
                return;
            Columns = new List<XsdColumn>();
            foreach (XmlSchemaElement element in sequence.Items)
            {
                Columns.Add(new XsdColumn(element));
            }
        }

        public bool Validate(DataTable table)
        {
            foreach (var column in Columns)
            {
                // Each schema column must exist in the DataTable with exactly the same .NET type
                // and pass its facet checks. Extra DataTable columns are ignored.
                if (
                    !
                        table.Columns.Contains(column.Name) || column.DataType != table.Columns[column.Name].DataType
                        || !column.Validate(table.Columns[column.Name]))
                    return false;
            }
            // A second pass rejects any row that holds null or DBNull in a column whose element
            // did not declare minOccurs 0.
            foreach (DataRow row in table.Rows)
            {
                foreach (var column in Columns)
                {
                    if (!column.AllowNull && row[column.Name].IsNullOrDBNull())
                        return false;
                }
            }
            return true;
        }

        public DataTable GenerateData()
        {
            var table = new DataTable(Name);
            foreach (var column in Columns)
            {
                table.Columns.Add(column.GenerateData());
            }
            return table;
        }
    }
}
