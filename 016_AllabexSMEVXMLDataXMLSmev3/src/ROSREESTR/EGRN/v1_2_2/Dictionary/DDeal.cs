namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DDeal_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/deal";

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum DDeal
        {

            [System.Xml.Serialization.XmlEnumAttribute("454001001000")]
            CODE_454001001000,

            [System.Xml.Serialization.XmlEnumAttribute("454001002000")]
            CODE_454001002000,

            [System.Xml.Serialization.XmlEnumAttribute("454001003000")]
            CODE_454001003000,

            [System.Xml.Serialization.XmlEnumAttribute("454001004000")]
            CODE_454001004000,

            [System.Xml.Serialization.XmlEnumAttribute("454001005000")]
            CODE_454001005000,

            [System.Xml.Serialization.XmlEnumAttribute("454002001000")]
            CODE_454002001000,

            [System.Xml.Serialization.XmlEnumAttribute("454002002000")]
            CODE_454002002000,

            [System.Xml.Serialization.XmlEnumAttribute("454002003000")]
            CODE_454002003000,

            [System.Xml.Serialization.XmlEnumAttribute("454002004000")]
            CODE_454002004000,

            [System.Xml.Serialization.XmlEnumAttribute("454002005000")]
            CODE_454002005000,

            [System.Xml.Serialization.XmlEnumAttribute("454002006000")]
            CODE_454002006000,

            [System.Xml.Serialization.XmlEnumAttribute("454003000000")]
            CODE_454003000000,

            [System.Xml.Serialization.XmlEnumAttribute("454005000000")]
            CODE_454005000000,

            [System.Xml.Serialization.XmlEnumAttribute("454006000000")]
            CODE_454006000000,

            [System.Xml.Serialization.XmlEnumAttribute("454007000000")]
            CODE_454007000000,

            [System.Xml.Serialization.XmlEnumAttribute("454008000000")]
            CODE_454008000000,

            [System.Xml.Serialization.XmlEnumAttribute("454010000000")]
            CODE_454010000000,

            [System.Xml.Serialization.XmlEnumAttribute("454011000000")]
            CODE_454011000000,

            [System.Xml.Serialization.XmlEnumAttribute("454012000000")]
            CODE_454012000000,

            [System.Xml.Serialization.XmlEnumAttribute("454013000000")]
            CODE_454013000000,

            [System.Xml.Serialization.XmlEnumAttribute("454014000000")]
            CODE_454014000000,

            [System.Xml.Serialization.XmlEnumAttribute("454015000000")]
            CODE_454015000000,

            [System.Xml.Serialization.XmlEnumAttribute("454016000000")]
            CODE_454016000000,

            [System.Xml.Serialization.XmlEnumAttribute("454017000000")]
            CODE_454017000000,

            [System.Xml.Serialization.XmlEnumAttribute("454018000000")]
            CODE_454018000000,
        }
    }
}
