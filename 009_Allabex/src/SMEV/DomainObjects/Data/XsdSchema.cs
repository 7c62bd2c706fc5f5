/*
 * Maps a root XSD element whose complex type is a choice to a set of tables, with one XsdTable per
 * choice item. Validate requires every schema table to exist in the DataSet and pass its own
 * checks, and ignores extra tables. GenerateData builds an empty DataSet named after the element,
 * with one table per XsdTable in schema order.
 */
using System;
using System.Data;
using System.Xml.Schema;

using System.Collections.Generic;

namespace Allabex.Smev.DomainObjects.Data
{
    [Serializable]
    public class XsdSchema
    {
        public string Name;
        public List<XsdTable> Tables;

        public XsdSchema (XmlSchemaElement xmlSchemaElement)
        {
            Name = xmlSchemaElement.Name;
            var complexType = xmlSchemaElement.SchemaType as XmlSchemaComplexType;
            // When the element is not a complex type whose content is a choice, Tables stays null.
            if (complexType == null)
                return;
            var choice = complexType.ContentTypeParticle as XmlSchemaChoice;
            if (choice == null)
                return;
            Tables = new List<XsdTable>();
            foreach (XmlSchemaElement element in choice.Items)
            {
                Tables.Add(new XsdTable(element));
            }
        }

        public bool Validate(DataSet dataSet)
        {
            foreach (var table in Tables)
            {
                if (!dataSet.Tables.Contains(table.Name) || !table.Validate(dataSet.Tables[table.Name]))
                    return false;
            }
            return true;
        }

        public DataSet GenerateData()
        {
            var dataSet = new DataSet(Name);
            foreach (var xsdTable in Tables)
            {
                dataSet.Tables.Add(xsdTable.GenerateData());
            }
            return dataSet;
        }
    }
}
