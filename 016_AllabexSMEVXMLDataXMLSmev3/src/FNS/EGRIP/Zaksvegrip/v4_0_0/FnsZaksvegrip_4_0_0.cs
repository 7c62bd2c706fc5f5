using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Zaksvegrip.v4_0_0;

public class FnsZaksvegripTypes_4_0_0
{
    public const string NAMESPACE = @"urn://x-artefacts-fns-zaksvegrip/types/312-90/4.0.0";

    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
    public class ВложениеТип
    {
        [XmlElement("ИмяФайла")]
        public string ИмяФайла { get; set; }

        [XmlElement("ВидФайла")]
        public ВидФайла ВидФайла { get; set; }

        [XmlElement("ТипФайла")]
        public string ТипФайла { get; set; }

        [XmlElement("ФорматФайла")]
        public string ФорматФайла { get; set; }

        [XmlElement("ИмяАрхива")]
        public string ИмяАрхива { get; set; }
    }

    /// <summary>
    /// Вложения входных данных вместе с выходными данными (Тип)
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
    public class ВложенияТип
    {
        /// <summary>
        /// Вложенный файл (Тип)
        /// </summary>
        [XmlElement("Вложение")]
        public System.Collections.Generic.List<ВложениеТип> Вложение { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    public enum ВидФайла
    {
        /// <summary>
        /// Выписка об исключении сведений об индивидуальном предпринимателе из ЕГРИП, ПО
        /// 
        ///     Прекращении за период
        /// </summary>
        [XmlEnum("ЕГРИП_ЗАКР_СВЕД")]
        ЕГРИП_ЗАКР_СВЕД,
    }
}

public class FnsZaksvegrip_4_0_0
{
    public const string NAMESPACE = @"urn://x-artefacts-fns-zaksvegrip/root/312-90/4.0.0";

    public static string XSD => AssemblyResources.GetResourceUri(@"Resources/XSD/Smev3/FNS/EGRIP/Zaksvegrip/v4_0_0/fns-zaksvegrip-ru-root.xsd");

    public FnsZaksvegrip_4_0_0()
    {
    }

    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class ZAKSVEGRIPRequest : SvEgripRequest
    {
        public ZAKSVEGRIPRequest()
        {
            Namespaces.Add("egrip", NAMESPACE);
            Namespaces.Add("egript", FnsZaksvegripTypes_4_0_0.NAMESPACE);

            ЗапросИП = new ЗапросИП();
        }

        /// <summary>
        /// Параметры запроса (Тип)
        /// </summary>
        [XmlElement("ЗапросИП")]
        public new ЗапросИП ЗапросИП
        {
            get => (ЗапросИП) base.ЗапросИП;
            set => base.ЗапросИП = value;
        }
    }

    /// <summary>
    /// Параметры запроса (Тип)
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    public class ЗапросИП : БазовыйЗапросИП
    { }

    /// <summary>
    /// Результат выполнения операции (Элемент)
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class ZAKSVEGRIPResponse : ISvEgripEgrulResponse
    {
        /// <summary>
        /// Вложения выходных данных (Тип)
        /// </summary>
        [XmlArrayItem("Вложение", Namespace = "urn://x-artefacts-fns-zaksvegrip/types/312-90/4.0.0", IsNullable = false)]
        public System.Collections.Generic.List<FnsZaksvegripTypes_4_0_0.ВложениеТип> Вложение { get; set; }

        /// <summary>
        /// Идентификатор запроса (Тип)
        /// </summary>
        [XmlAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }
    }
}
