using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    /// <summary>
    /// XML-serialized description of a lookup dictionary used to resolve an imported column value
    /// by matching DictFields against DocFields.
    /// </summary>
    [Serializable]
    public class Dictionary
    {
        [XmlElement]
        public string ObjectCode { get; set; }

        [XmlElement]
        public string ParamNames { get; set; }

        [XmlElement]
        public string ParamValues { get; set; }

        [XmlElement]
        public string ColumnName { get; set; }

        /// <summary>
        /// Defaults to true when the element is absent from the XML.
        /// </summary>
        [XmlElement]
        public bool IgnoreCase { get; set; } = true;

        /// <summary>
        /// Поля справочника, по которым осуществляется поиск значения 
        /// имеет одинаковое значение с атрибутом DocFields
        /// разделитель: ','
        /// формат: Field(type)
        /// </summary>
        [XmlIgnore]
        public List<string> DictFieldsList { get; set; }
        /// <summary>
        /// Serialized form of DictFieldsList; null list serializes as empty string, and empty or
        /// null input yields an empty list, so the list is never null after deserialization. No
        /// trimming: "a, b" keeps the leading space in " b".
        /// </summary>
        [XmlElement]
        public string DictFields
        {
            get
            {
                return DictFieldsList == null ? string.Empty : string.Join(",", DictFieldsList.ToArray());
            }
            set
            {
                DictFieldsList = !string.IsNullOrEmpty(value) ? value.Split(',').ToList() : new List<string>();
            }
        }

        /// <summary>
        /// Поля документа, по которым осуществляется поиск значения 
        /// имеет одинаковое значение с атрибутом DictFields
        /// разделитель: ','
        /// формат: Field(type)
        /// </summary>
        [XmlIgnore]
        public List<string> DocFieldsList { get; set; }
        /// <summary>
        /// Same round-trip rule as DictFields; entries are matched to DictFields by position, so
        /// both strings must list fields in the same order and count.
        /// </summary>
        [XmlElement]
        public string DocFields
        {
            get
            {
                return DocFieldsList == null ? string.Empty : string.Join(",", DocFieldsList.ToArray());
            }
            set
            {
                DocFieldsList = !string.IsNullOrEmpty(value) ? value.Split(',').ToList() : new List<string>();
            }
        }

        /// <summary>
        /// Вложеный справочник
        /// </summary>
        [XmlElement]
        public Relation Parent { get; set; }
    }
}
