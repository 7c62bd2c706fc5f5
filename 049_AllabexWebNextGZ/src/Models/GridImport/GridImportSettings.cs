/*
 * XML shape of one grid's import/export settings: the alias that selects it, an optional sheet
 * title, and its Field items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    [System.Serializable]
    public class GridImportSettings
    {
        [XmlAttribute]
        public string Alias { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlArray]
        [XmlArrayItem("Field")]
        public List<GridImportField> Fields { get; set; }
    }
}
