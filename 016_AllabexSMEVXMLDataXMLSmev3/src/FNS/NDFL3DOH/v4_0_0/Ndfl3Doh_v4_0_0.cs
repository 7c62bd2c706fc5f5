using Allabex.SMEV.XML;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0
{
    public class Ndfl3Doh_v4_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0";

        public static string XSD { get => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/NDFL3DOH/v4_0_0/fns-ndfl3doh-ru-root.xsd"); }
        public static string XSL { get => AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/NDFL3DOH/v4_0_0/Ndfl3Doh_v4_0_0.xsl"); }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute("NDFL3DOHRequest", Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0", IsNullable=false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class NDFL3DOHRequest : Allabex.SMEV.XML.XML.Xml
        {
            [System.Xml.Serialization.XmlElement("ФИОФЛ")]
            public Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0.PhysicalPersonNameType ФИОФЛ { get; set; }
            [System.Xml.Serialization.XmlElement("ИННФЛ", typeof(string))]
            [System.Xml.Serialization.XmlElement("СведФЛ", typeof(СведФЛ))]
            public object Item { get; set; }
            [System.Xml.Serialization.XmlAttribute("ИдЗапрос")]
            public string ИдЗапрос { get; set; }
            [System.Xml.Serialization.XmlAttribute("ОтчетГод", DataType="gYear")]
            public string ОтчетГод { get; set; }
        }
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведФЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("УдЛичн")]
            public Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0.IdentityDocumentShortType УдЛичн { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДатаРожд", DataType="date")]
            public System.DateTime ДатаРожд { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute("NDFL3DOHResponse", Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0", IsNullable=false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class NDFL3DOHResponse
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("СвНДФЛ3")]
            public System.Collections.Generic.List<СвНДФЛ3> СвНДФЛ3 { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗапрос { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СвНДФЛ3
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("СвФЛ")]
            public СвФЛ СвФЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ИтогУплВозв")]
            public ИтогУплВозв ИтогУплВозв { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ОтчетГод", DataType="gYear")]
            public string ОтчетГод { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДокПредст")]
            public ДокПредст ДокПредст { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СвФЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ФИОФЛ")]
            public Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0.PhysicalPersonNameType ФИОФЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("СвАдрРФ")]
            public СвАдрРФ СвАдрРФ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ИННФЛ", typeof(string))]
            [System.Xml.Serialization.XmlElement("СведФЛ", typeof(СвФЛСведФЛ))]
            public object Item { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СвАдрРФ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("АдрРФ")]
            public Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0.AddressLocationType АдрРФ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ПрАдр")]
            public ПрАдр ПрАдр { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СвФЛСведФЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("УдЛичн")]
            public Allabex.SMEV.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3DohTypes_v4_0_0.IdentityDocumentShortType УдЛичн { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДатаРожд", DataType="date")]
            public System.DateTime ДатаРожд { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("МестоРожд")]
            public string МестоРожд { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ИтогУплВозв
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("НалБаза")]
            public System.Collections.Generic.List<НалБаза> НалБаза { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ДоходИстРФ")]
            public System.Collections.Generic.List<ДоходИстРФ> ДоходИстРФ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ДоходИстИно")]
            public System.Collections.Generic.List<ДоходИстИно> ДоходИстИно { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ДоходПредпр")]
            public ДоходПредпр ДоходПредпр { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class НалБаза
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Ставка", DataType="integer")]
            public string Ставка { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ВидДоход")]
            public ВидДоход ВидДоход { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("НалБазаИсчисл")]
            public decimal НалБазаИсчисл { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ДоходИстРФ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("ИстФЛИн", typeof(ИстФЛИн))]
            [System.Xml.Serialization.XmlElement("ИстЮЛ", typeof(ИстЮЛ))]
            public object Item { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Ставка", DataType="integer")]
            public string Ставка { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Доход")]
            public decimal Доход { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДоходОбл")]
            public decimal ДоходОбл { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ИстФЛИн
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ФИОИн")]
            public string ФИОИн { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ИННФЛ")]
            public string ИННФЛ { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ИстЮЛ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Наим")]
            public string Наим { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ИННЮЛ")]
            public string ИННЮЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("КПП")]
            public string КПП { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ДоходИстИно
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("РасчДохНалИно")]
            public System.Collections.Generic.List<РасчДохНалИно> РасчДохНалИно { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Ставка", DataType="integer")]
            public string Ставка { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class РасчДохНалИно
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ОКСМ")]
            public string ОКСМ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("НаимИстДох")]
            public string НаимИстДох { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДоходИноРуб")]
            public decimal ДоходИноРуб { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ДоходПредпр
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("РасчВидДеят")]
            public System.Collections.Generic.List<РасчВидДеят> РасчВидДеят { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElement("СведКФХ")]
            public СведКФХ СведКФХ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДоходИт")]
            public decimal ДоходИт { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class РасчВидДеят
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ВидДеят")]
            public ВидДеят ВидДеят { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ОКВЭД")]
            public string ОКВЭД { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("Доход")]
            public decimal Доход { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("РасхФакт")]
            public decimal РасхФакт { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("РасхПредНорм")]
            public decimal РасхПредНорм { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведКФХ
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlAttribute("ДохНеНал")]
            public decimal ДохНеНал { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        public enum ВидДеят
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_2,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_3,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("4")]
            CODE_4,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("5")]
            CODE_5,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("6")]
            CODE_6,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        public enum ВидДоход
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_2,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_3,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        public enum ДокПредст
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("720")]
            CODE_720,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("730")]
            CODE_730,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("740")]
            CODE_740,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("750")]
            CODE_750,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("760")]
            CODE_760,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("770")]
            CODE_770,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0")]
        public enum ПрАдр
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_2,
        }
    }
}
