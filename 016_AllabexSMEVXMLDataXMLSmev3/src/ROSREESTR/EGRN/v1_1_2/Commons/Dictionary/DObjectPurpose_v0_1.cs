namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DObjectPurpose_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/objectPurpose";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/objectPurpose")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/objectPurpose", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DObjectPurpose
        {
            [System.Xml.Serialization.XmlEnumAttribute("204001000000")]
            CODE_204001000000,

            [System.Xml.Serialization.XmlEnumAttribute("204002000000")]
            CODE_204002000000,

            [System.Xml.Serialization.XmlEnumAttribute("204003000000")]
            CODE_204003000000,

            [System.Xml.Serialization.XmlEnumAttribute("204004000000")]
            CODE_204004000000,
        }
    }
}
