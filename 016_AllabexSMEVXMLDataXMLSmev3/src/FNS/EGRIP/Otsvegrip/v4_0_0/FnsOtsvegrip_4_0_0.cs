using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Otsvegrip.v4_0_0;

public class FnsOtsvegrip_4_0_0
{
    public const string NAMESPACE = "urn://x-artefacts-fns-otsvegrip/root/312-86/4.0.0";

    public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRIP/Otsvegrip/v4_0_0/fns-otsvegrip-ru-root.xsd");

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class OTSVEGRIPRequest : SvEgripRequest
    {
        public OTSVEGRIPRequest() : base()
        {
            Namespaces.Add("egrip", FnsOtsvegrip_4_0_0.NAMESPACE);
            Namespaces.Add("egript", FnsOtsvegripTypes_4_0_0.NAMESPACE);

            ЗапросИП = new FnsOtsvegrip_4_0_0.ЗапросИП();
        }

        /// <remarks />
        [XmlElement("ЗапросИП")]
        public new FnsOtsvegrip_4_0_0.ЗапросИП ЗапросИП
        {
            get
            {
                return ((FnsOtsvegrip_4_0_0.ЗапросИП)(base.ЗапросИП));
            }
            set
            {
                base.ЗапросИП = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    public class ЗапросИП : БазовыйЗапросИП
    {
    }

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class OTSVEGRIPResponse : ISvEgripEgrulResponse
    {
        /// <remarks />
        [XmlAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }

        /// <remarks />
        [XmlArrayItem("Вложение", Namespace = "urn://x-artefacts-fns-otsvegrip/types/312-86/4.0.0", IsNullable = false)]
        public List<FnsOtsvegripTypes_4_0_0.ВложениеТип> Вложение { get; set; }
    }
}
