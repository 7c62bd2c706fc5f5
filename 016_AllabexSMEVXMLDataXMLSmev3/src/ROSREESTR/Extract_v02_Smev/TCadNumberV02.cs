using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Cadastral number types of the extract schemas (missing from the generated set).
    /// </summary>
    public class TCadNumberV02
    {
        [Serializable]
        public class CadNumber
        {
            [XmlElement("cad_number")]
            public string CadNum { get; set; }
        }
    }
}
