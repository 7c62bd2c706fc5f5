using System;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    /// <summary>
    /// Link from a dictionary to its parent dictionary, used when resolving nested lookups.
    /// </summary>
    [Serializable]
    public class Relation
    {
        /// <summary>
        /// Имя колонки, содержимое которой будет преобразовано к данному отношению
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Имя колонки, которая будет использоваться для сопоставления с колонкой родительского справочника
        /// </summary>
        [XmlAttribute]
        public string ColumnName { get; set; }
    }
}
