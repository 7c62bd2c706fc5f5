using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Register record number types of the extract schemas (missing from the generated set).
    /// </summary>
    public class TRecordNumberV02
    {
        [Serializable]
        public class RightRecordNumber
        {
            [XmlElement("number")]
            public string Number { get; set; }
        }
    }
}
