namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DLandCategory_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/LandCategory";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/LandCategory")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/LandCategory", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DLandCategory
        {
            [System.Xml.Serialization.XmlEnumAttribute("003001000000")]
            CODE_003001000000,

            [System.Xml.Serialization.XmlEnumAttribute("003002000000")]
            CODE_003002000000,

            [System.Xml.Serialization.XmlEnumAttribute("003003000000")]
            CODE_003003000000,

            [System.Xml.Serialization.XmlEnumAttribute("003004000000")]
            CODE_003004000000,

            [System.Xml.Serialization.XmlEnumAttribute("003005000000")]
            CODE_003005000000,

            [System.Xml.Serialization.XmlEnumAttribute("003006000000")]
            CODE_003006000000,

            [System.Xml.Serialization.XmlEnumAttribute("003007000000")]
            CODE_003007000000,

            [System.Xml.Serialization.XmlEnumAttribute("003008000000")]
            CODE_003008000000,
        }
    }
}
