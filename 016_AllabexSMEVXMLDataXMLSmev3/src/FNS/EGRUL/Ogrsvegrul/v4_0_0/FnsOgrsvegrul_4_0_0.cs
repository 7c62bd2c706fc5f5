using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRUL.Ogrsvegrul.v4_0_0;

public class FnsOgrsvegrulTypes_4_0_0
{
    public const string NAMESPACE = @"urn://x-artefacts-fns-ogrsvegrul/types/312-81/4.0.0";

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
        public ВложениеТипВидФайла ВидФайла { get; set; }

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
    public enum ВложениеТипВидФайла
    {
        /// <summary>
        /// Выписка из ЕГРЮЛ с сведениями об ограничении в отношении общества с ограниченной ответственностью и (или) его учредителей (участников)
        /// </summary>
        [XmlEnum("ЕГРЮЛ_ОГР_СВЕД")]
        ЕГРЮЛ_ОГР_СВЕД,
    }
}

public class FnsOgrsvegrul_4_0_0
{
    public const string NAMESPACE = @"urn://x-artefacts-fns-ogrsvegrul/root/312-81/4.0.0";

    public static string XSD => AssemblyResources.GetResourceUri(@"Resources/XSD/Smev3/FNS/EGRUL/Ogrsvegrul/v4_0_0/fns-ogrsvegrul-root.xsd");

    public FnsOgrsvegrul_4_0_0()
    {
    }

    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class OGRSVEGRULRequest : SvEgrulRequest
    {
        public OGRSVEGRULRequest()
        {
            Namespaces.Add("egrul", NAMESPACE);
            Namespaces.Add("egrult", FnsOgrsvegrulTypes_4_0_0.NAMESPACE);

            ЗапросЮЛ = new ЗапросЮЛ();
        }

        /// <summary>
        /// Параметры запроса (Тип)
        /// </summary>
        [XmlElement("ЗапросЮЛ")]
        public new ЗапросЮЛ ЗапросЮЛ
        {
            get => (ЗапросЮЛ) base.ЗапросЮЛ;
            set => base.ЗапросЮЛ = value;
        }
    }

    /// <summary>
    /// Параметры запроса (Тип)
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    public class ЗапросЮЛ : БазовыйЗапросЮЛ
    {

    }

    /// <summary>
    /// Результат выполнения операции (Элемент)
    /// </summary>
    [GeneratedCode("System.Xml", "4.7.3221.0")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class OGRSVEGRULResponse : ISvEgripEgrulResponse
    {
        /// <summary>
        /// Вложения выходных данных (Информация о вложении) (Тип)
        /// </summary>
        [XmlArrayItem("Вложение", Namespace = "urn://x-artefacts-fns-ogrsvegrul/types/312-81/4.0.0", IsNullable = false)]
        public System.Collections.Generic.List<FnsOgrsvegrulTypes_4_0_0.ВложениеТип> Вложение { get; set; }

        /// <summary>
        /// Идентификатор запроса (Тип)
        /// </summary>
        [XmlAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }
    }
}
