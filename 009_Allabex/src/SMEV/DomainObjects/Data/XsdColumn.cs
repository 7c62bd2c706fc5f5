/*
 * Describes one column derived from an XSD element, and checks or builds DataColumns against it.
 * The constructor reads the element's name, nullability, simple type, default value and its length
 * and digit facets into Definitions. Validate compares a DataColumn's name and every value in its
 * table with those rules. GenerateData produces an empty DataColumn of the same shape. XsdTable
 * creates one instance per element of a table's sequence.
 */
using System;
using System.Data;

using System.Xml.Schema;

using System.Collections.Generic;
using Allabex.Core.Utils;

namespace Allabex.Smev.DomainObjects.Data
{
    [Serializable]
    public class XsdColumn
    {
        public string Name;
        public Type DataType;
        public bool AllowNull;
        public object DefaultValue;
        public Dictionary<string, object> Definitions;

        public XsdColumn (XmlSchemaElement xmlSchemaElement)
        {
            Name = xmlSchemaElement.Name;
            // A column is nullable only when minOccurs is written explicitly as "0"; an omitted
            // minOccurs means the value is required.
            AllowNull = xmlSchemaElement.MinOccursString != null && xmlSchemaElement.MinOccursString.Equals("0");
            Definitions = new Dictionary<string, object>();
            // For a type that is not simple, DataType and DefaultValue stay null and no facets are
            // read.
            var simpleType = xmlSchemaElement.ElementSchemaType as XmlSchemaSimpleType;
            if (simpleType == null)
                return;
            DataType = simpleType.Datatype.ValueType;
            DefaultValue = xmlSchemaElement.DefaultValue;
            var restriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
            if (restriction == null)
                return;
            // Facet values are kept as the schema's strings and converted with Convert.ToInt32
            // when used. Facets other than these four, such as patterns or enumerations, are
            // ignored.
            foreach (XmlSchemaObject definitionElement in restriction.Facets)
            {
                var definition = (XmlSchemaFacet)definitionElement;
                var maxLengthDefinition = definition as XmlSchemaMaxLengthFacet;
                if (maxLengthDefinition != null)
                {
                    Definitions.Add("MaxLength", maxLengthDefinition.Value);
                }
                var minLengthDefinition = definition as XmlSchemaMinLengthFacet;
                if (minLengthDefinition != null)
                {
                    Definitions.Add("MinLength", minLengthDefinition.Value);
                }
                var totalDigitsDefinition = definition as XmlSchemaTotalDigitsFacet;
                if (totalDigitsDefinition != null)
                {
                    Definitions.Add("TotalDigits", totalDigitsDefinition.Value);
                }
                var fractionDigitsDefinition = definition as XmlSchemaFractionDigitsFacet;
                if (fractionDigitsDefinition != null)
                {
                    Definitions.Add("FractionDigits", fractionDigitsDefinition.Value);
                }
            }
        }

        public bool Validate(DataColumn column)
        {
            if (column.ColumnName != Name)
                return false;
            // Every row of the owning table is checked, and the loop stops at the first value that
            // breaks a facet.
            foreach (DataRow row in column.Table.Rows)
            {
                if (!Validate(row[Name]))
                    return false;
            }
            return true;
        }

        private bool Validate(object obj)
        {
            // Null and DBNull always pass here; XsdTable checks required columns separately.
            if (obj.IsNullOrDBNull())
                return true;
            if (DataType.Equals(typeof(string)))
            {
                if (Definitions.ContainsKey("MaxLength") && obj.ToString().Length > Convert.ToInt32(Definitions["MaxLength"]))
                {
                    return false;
                }
                if (Definitions.ContainsKey("MinLength") && obj.ToString().Length < Convert.ToInt32(Definitions["MinLength"]))
                {
                    return false;
                }
            }
            if (DataType.Equals(typeof(decimal)))
            {
                // Counts the characters left after removing minus signs, commas and dots. For
                // example, -12.345 becomes 12345, which is 5 digits and fails a TotalDigits of 4.
                if (Definitions.ContainsKey("TotalDigits") && obj.ToString().Replace("-", "").Replace(",", "").Replace(".", "").Length > Convert.ToInt32(Definitions["TotalDigits"]))
                {
                    return false;
                }
                // The text after the first comma or dot counts as the fraction. For example, 1.234
                // has 3 fraction digits and fails a FractionDigits of 2.
                if (Definitions.ContainsKey("FractionDigits") && (obj.ToString().Contains(",") && obj.ToString().Split(',')[1].Length > Convert.ToInt32(Definitions["FractionDigits"])
                    || obj.ToString().Contains(".") && obj.ToString().Split('.')[1].Length > Convert.ToInt32(Definitions["FractionDigits"])))
                {
                    return false;
                }
            }
            return true;
        }

        public DataColumn GenerateData()
        {
            var column = new DataColumn(Name, DataType)
            {
                AllowDBNull = AllowNull,
                DefaultValue = DefaultValue,
            };
            // MaxLength is applied only to string columns, and no other facet is carried into the
            // DataColumn.
            if (DataType.Equals(typeof(string)) && Definitions.ContainsKey("MaxLength"))
            {
                column.MaxLength = Convert.ToInt32(Definitions["MaxLength"]);
            }
            return column;
        }
    }
}
