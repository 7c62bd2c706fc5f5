namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DHousingPurpose_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/housingPurpose";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/housingPurpose")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/housingPurpose", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DHousingPurpose
        {
            [System.Xml.Serialization.XmlEnumAttribute("205001000000")]
            CODE_205001000000,

            [System.Xml.Serialization.XmlEnumAttribute("205002000000")]
            CODE_205002000000,
        }
    }
}
