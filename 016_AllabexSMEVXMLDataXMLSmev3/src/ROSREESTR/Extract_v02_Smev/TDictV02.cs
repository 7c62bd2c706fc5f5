using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Dictionary entries of the extract schemas (missing from the generated set).
    /// </summary>
    public class TDictV02
    {
        /// <summary>
        /// A dictionary entry: the code and its text.
        /// </summary>
        [Serializable]
        public class Dict
        {
            [XmlElement("code")]
            public string Code { get; set; }

            [XmlElement("value")]
            public string Value { get; set; }
        }
    }
}
