/*
 * Root of the stored settings XML: a Settings element with one S element per grid configuration,
 * selected by alias.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    [System.Serializable]
    [XmlRoot("Settings")]
    public class GridImportSettingsList
    {
        [XmlElement(ElementName = "S")]
        public List<GridImportSettings> Settings { get; set; }
    }
}
