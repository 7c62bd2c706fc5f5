using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Ogrsvegrip.v4_0_0;

public class FnsOgrsvegrip_4_0_0
{
    public const string NAMESPACE = "urn://x-artefacts-fns-ogrsvegrip/root/312-88/4.0.0";

    public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRIP/Ogrsvegrip/v4_0_0/fns-ogrsvegrip-ru-root.xsd");

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class OGRSVEGRIPRequest : SvEgripRequest
    {
        public OGRSVEGRIPRequest() : base()
        {
            Namespaces.Add("egrip", FnsOgrsvegrip_4_0_0.NAMESPACE);
            Namespaces.Add("egript", FnsOgrsvegripTypes_4_0_0.NAMESPACE);

            ЗапросИП = new FnsOgrsvegrip_4_0_0.ЗапросИП();
        }

        /// <remarks />
        [XmlElement("ЗапросИП")]
        public new FnsOgrsvegrip_4_0_0.ЗапросИП ЗапросИП
        {
            get
            {
                return ((FnsOgrsvegrip_4_0_0.ЗапросИП)(base.ЗапросИП));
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
    public class OGRSVEGRIPResponse : ISvEgripEgrulResponse
    {
        /// <remarks />
        [XmlAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }

        /// <remarks />
        [XmlArrayItem("Вложение", Namespace = "urn://x-artefacts-fns-ogrsvegrip/types/312-88/4.0.0", IsNullable = false)]
        public List<FnsOgrsvegripTypes_4_0_0.ВложениеТип> Вложение { get; set; }
    }
}
