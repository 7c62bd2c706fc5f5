namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DEncumbrance_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/encumbrance";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/encumbrance")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/encumbrance", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DEncumbrance
        {
            [System.Xml.Serialization.XmlEnumAttribute("022010000000")]
            CODE_022010000000,

            [System.Xml.Serialization.XmlEnumAttribute("022011000000")]
            CODE_022011000000,

            [System.Xml.Serialization.XmlEnumAttribute("022001001000")]
            CODE_022001001000,

            [System.Xml.Serialization.XmlEnumAttribute("022012000000")]
            CODE_022012000000,

            [System.Xml.Serialization.XmlEnumAttribute("022001002000")]
            CODE_022001002000,

            [System.Xml.Serialization.XmlEnumAttribute("022013000000")]
            CODE_022013000000,

            [System.Xml.Serialization.XmlEnumAttribute("022014000000")]
            CODE_022014000000,

            [System.Xml.Serialization.XmlEnumAttribute("022015000000")]
            CODE_022015000000,

            [System.Xml.Serialization.XmlEnumAttribute("022016000000")]
            CODE_022016000000,

            [System.Xml.Serialization.XmlEnumAttribute("022017000000")]
            CODE_022017000000,

            [System.Xml.Serialization.XmlEnumAttribute("022018000000")]
            CODE_022018000000,

            [System.Xml.Serialization.XmlEnumAttribute("022002000000")]
            CODE_022002000000,

            [System.Xml.Serialization.XmlEnumAttribute("022003000000")]
            CODE_022003000000,

            [System.Xml.Serialization.XmlEnumAttribute("022004000000")]
            CODE_022004000000,

            [System.Xml.Serialization.XmlEnumAttribute("022005000000")]
            CODE_022005000000,

            [System.Xml.Serialization.XmlEnumAttribute("022006000000")]
            CODE_022006000000,

            [System.Xml.Serialization.XmlEnumAttribute("022007000000")]
            CODE_022007000000,

            [System.Xml.Serialization.XmlEnumAttribute("022008000000")]
            CODE_022008000000,

            [System.Xml.Serialization.XmlEnumAttribute("022009000000")]
            CODE_022009000000,

            [System.Xml.Serialization.XmlEnumAttribute("022099000000")]
            CODE_022099000000,
        }
    }
}
