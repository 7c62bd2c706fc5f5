using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1
{
    /// <summary>
    /// Пространство имен типов v4.0.1
    /// </summary>
    public class FnsZpvipegrTypes_v4_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-fns-zpvipegr/types/4.0.1";

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(IsNullable = true, Namespace = NAMESPACE)]
        public class ВложенияТип
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Вложение")]
            public List<ВложениеТип> Вложение { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public class ВложениеТип
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ИмяФайла")]
            public string ИмяФайла { get; set; }


            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ВидФайла")]
            public string ВидФайла { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ТипФайла")]
            public string ТипФайла { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ФорматФайла")]
            public string ФорматФайла { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ИмяАрхива")]
            public string ИмяАрхива { get; set; }
        }

    }

    /// <summary>
    /// Сведения FnsZpvipegr_v4_0_1
    /// </summary>
    public class FnsZpvipegr_v4_0_1
    {
        /// <summary>
        /// Пространство имен
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-fns-zpvipegr/root/750-08/4.0.1";

        /// <summary>
        /// XSD
        /// </summary>
        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/ZPVIPEGR/v4_0_1/fns-zpvipegr-root.xsd");

        /// <summary>
        /// XSL
        /// </summary>
        public static string XSL => AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/ZPVIPEGR/v4_0_1/FnsZpvipegr_v4_0_1.xsl");

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
        public class ZPVIPEGRRequest : Allabex.SMEV.XML.XML.Xml
        {
            public ZPVIPEGRRequest() : base()
            {
                Namespaces.Add("zp", NAMESPACE);
                Namespaces.Add("zpt", Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegrTypes_v4_0_1.NAMESPACE);
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведЗаявФЛ", typeof(СведЗаявФЛ))]
            [System.Xml.Serialization.XmlElementAttribute("СведЗаявЮЛ", typeof(СведЗаявЮЛ))]
            public object СведЗаяв { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведФЛ", typeof(СведФЛ))]
            [System.Xml.Serialization.XmlElementAttribute("СведЮЛ", typeof(СведЮЛ))]
            public object Свед { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗапрос { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗаявл { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool ИдЗаявлSpecified => !string.IsNullOrWhiteSpace(ИдЗаявл);

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public DateTime? ДатаЗаявлЗначение { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
            public DateTime ДатаЗаявл
            {
                get => ДатаЗаявлЗначение.Value;
                set => ДатаЗаявлЗначение = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool ДатаЗаявлSpecified => ДатаЗаявлЗначение.HasValue;

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public КодВедом? КодВедомЗначение { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.КодВедом КодВедом
            {
                get => КодВедомЗначение.Value;
                set => КодВедомЗначение = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool КодВедомSpecified => КодВедомЗначение.HasValue;

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public КодУслуги? КодУслугиЗначение { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.КодУслуги КодУслуги
            {
                get => КодУслугиЗначение.Value;
                set => КодУслугиЗначение = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool КодУслугиSpecified => КодУслугиЗначение.HasValue;

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public КодЦели? КодЦелиЗначение { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.КодЦели КодЦели
            {
                get => КодЦелиЗначение.Value;
                set => КодЦелиЗначение = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool КодЦелиSpecified => КодЦелиЗначение.HasValue;

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public ТипЗаявителя? ТипЗаявителяЗначение { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.ТипЗаявителя ТипЗаявителя
            {
                get => ТипЗаявителяЗначение.Value;
                set => ТипЗаявителяЗначение = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool ТипЗаявителяSpecified => ТипЗаявителяЗначение.HasValue;

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegr_v4_0_1.Реестр Реестр { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public class СведЗаявФЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Фамилия { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Имя { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string Отчество { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИННФЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ОГРНИП { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public class СведЗаявЮЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимОрг { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИННЮЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ОГРН { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public class СведФЛ
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ИННФЛВып")]
            [System.Xml.Serialization.XmlElementAttribute("ОГРНИПВып")]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
            public string Item { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public СведФЛТип ItemElementName { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public class СведЮЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ИННЮЛВып")]
            [System.Xml.Serialization.XmlElementAttribute("ОГРНВып")]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
            public string Item { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public СведЮЛТип ItemElementName { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
        public class ZPVIPEGRResponse
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlArrayAttribute("Вложения")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Вложение", Namespace = Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegrTypes_v4_0_1.NAMESPACE, IsNullable = false)]
            public List<Data.XML.Smev3.FNS.ZPVIPEGR.v4_0_1.FnsZpvipegrTypes_v4_0_1.ВложениеТип> Вложения { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗапрос { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗаявл { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public ВидДок ВидДок { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public КодОбр КодОбр { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public КодОтк КодОтк { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum ВидДок
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_2,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_3
        }


        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum КодВедом
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("10000001169")]
            CODE_10000001169
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum КодОбр
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_3,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("4")]
            CODE_4
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum КодОтк
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("55")]
            CODE_55,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("56")]
            CODE_56,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("77")]
            CODE_77
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum КодУслуги
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("10000001306")]
            CODE_10000001306
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum КодЦели
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("314209493")]
            CODE_314209493
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum Реестр
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_EGRUL,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_EGRIP
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, Namespace = NAMESPACE)]
        public enum СведФЛТип
        {

            /// <remarks/>
            ИННФЛВып,

            /// <remarks/>
            ОГРНИПВып,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, Namespace = NAMESPACE)]
        public enum СведЮЛТип
        {

            /// <remarks/>
            ИННЮЛВып,

            /// <remarks/>
            ОГРНВып,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        public enum ТипЗаявителя
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("EMPLOYEE")]
            EMPLOYEE,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("BUSINESSMAN")]
            BUSINESSMAN,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("FOREIGN")]
            FOREIGN,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("PERSON_RF")]
            PERSON_RF,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("PERSON_CONFIRMED")]
            PERSON_CONFIRMED,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("PERSON_LIGHT")]
            PERSON_LIGHT
        }
    }
}
