using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Other right subjects of the extract schemas (missing from the generated set).
    /// </summary>
    public class TOtherSubjectV02
    {
        [Serializable]
        public class OtherSubject
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }
    }
}
