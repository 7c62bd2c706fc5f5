namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DRegistryAction_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/registryAction";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/registryAction")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/registryAction", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DRegistryAction
        {
            [System.Xml.Serialization.XmlEnumAttribute("559010101000")]
            CODE_559010101000,

            [System.Xml.Serialization.XmlEnumAttribute("559010102000")]
            CODE_559010102000,

            [System.Xml.Serialization.XmlEnumAttribute("559010103000")]
            CODE_559010103000,

            [System.Xml.Serialization.XmlEnumAttribute("559010104000")]
            CODE_559010104000,

            [System.Xml.Serialization.XmlEnumAttribute("559010105000")]
            CODE_559010105000,

            [System.Xml.Serialization.XmlEnumAttribute("559010106000")]
            CODE_559010106000,

            [System.Xml.Serialization.XmlEnumAttribute("559010107000")]
            CODE_559010107000,

            [System.Xml.Serialization.XmlEnumAttribute("559010108000")]
            CODE_559010108000,

            [System.Xml.Serialization.XmlEnumAttribute("559010201000")]
            CODE_559010201000,

            [System.Xml.Serialization.XmlEnumAttribute("559010202000")]
            CODE_559010202000,

            [System.Xml.Serialization.XmlEnumAttribute("559010203000")]
            CODE_559010203000,

            [System.Xml.Serialization.XmlEnumAttribute("559010204000")]
            CODE_559010204000,

            [System.Xml.Serialization.XmlEnumAttribute("559010205000")]
            CODE_559010205000,

            [System.Xml.Serialization.XmlEnumAttribute("559010206000")]
            CODE_559010206000,

            [System.Xml.Serialization.XmlEnumAttribute("559010207000")]
            CODE_559010207000,

            [System.Xml.Serialization.XmlEnumAttribute("559010208000")]
            CODE_559010208000,

            [System.Xml.Serialization.XmlEnumAttribute("559010209000")]
            CODE_559010209000,

            [System.Xml.Serialization.XmlEnumAttribute("559010210000")]
            CODE_559010210000,

            [System.Xml.Serialization.XmlEnumAttribute("559010211000")]
            CODE_559010211000,

            [System.Xml.Serialization.XmlEnumAttribute("559010212000")]
            CODE_559010212000,

            [System.Xml.Serialization.XmlEnumAttribute("559010213000")]
            CODE_559010213000,

            [System.Xml.Serialization.XmlEnumAttribute("559010214000")]
            CODE_559010214000,

            [System.Xml.Serialization.XmlEnumAttribute("559010215000")]
            CODE_559010215000,

            [System.Xml.Serialization.XmlEnumAttribute("559010216000")]
            CODE_559010216000,

            [System.Xml.Serialization.XmlEnumAttribute("559010217000")]
            CODE_559010217000,

            [System.Xml.Serialization.XmlEnumAttribute("559010218000")]
            CODE_559010218000,

            [System.Xml.Serialization.XmlEnumAttribute("559010219000")]
            CODE_559010219000,

            [System.Xml.Serialization.XmlEnumAttribute("559010220000")]
            CODE_559010220000,

            [System.Xml.Serialization.XmlEnumAttribute("559010221000")]
            CODE_559010221000,

            [System.Xml.Serialization.XmlEnumAttribute("559010222000")]
            CODE_559010222000,

            [System.Xml.Serialization.XmlEnumAttribute("559010223000")]
            CODE_559010223000,

            [System.Xml.Serialization.XmlEnumAttribute("559010224000")]
            CODE_559010224000,

            [System.Xml.Serialization.XmlEnumAttribute("559010225000")]
            CODE_559010225000,

            [System.Xml.Serialization.XmlEnumAttribute("559010226000")]
            CODE_559010226000,

            [System.Xml.Serialization.XmlEnumAttribute("559010300000")]
            CODE_559010300000,
        }
    }
}
