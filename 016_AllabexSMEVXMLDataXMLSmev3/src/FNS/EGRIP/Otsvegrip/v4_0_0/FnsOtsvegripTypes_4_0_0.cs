using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3;
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Otsvegrip.v4_0_0;

public class FnsOtsvegripTypes_4_0_0
{
    public const string NAMESPACE = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0";

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [XmlType(AnonymousType = true, Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0")]
    public enum ВидФайла
    {
        /// <remarks />
        [XmlEnum("ЕГРИП_ОТКР_СВЕД")]
        ЕГРИП_ОТКР_СВЕД,
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0")]
    [XmlRoot(Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0", IsNullable = true)]
    public class ВложениеТип
    {
        /// <remarks />
        [XmlElement("ИмяФайла")]
        public string ИмяФайла { get; set; }

        /// <remarks />
        [XmlElement("ВидФайла")]
        public ВидФайла ВидФайла { get; set; }

        /// <remarks />
        [XmlElement("ТипФайла")]
        public string ТипФайла { get; set; }

        /// <remarks />
        [XmlElement("ФорматФайла")]
        public string ФорматФайла { get; set; }

        /// <remarks />
        [XmlElement("ИмяАрхива")]
        public string ИмяАрхива { get; set; }
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0")]
    [XmlRoot(Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0", IsNullable = true)]
    public class ВложенияТип
    {
        /// <remarks />
        [XmlElement("Вложение")]
        public List<ВложениеТип> Вложение { get; set; }
    }
}
