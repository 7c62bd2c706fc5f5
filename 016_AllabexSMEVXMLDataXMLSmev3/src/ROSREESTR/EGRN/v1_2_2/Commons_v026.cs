using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    public class Commons_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/Commons";



        /// <summary>
        /// Примечание
        /// </summary>
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategory("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public partial class TNote : EgrnCommons.INote
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("code")]
            public string Code { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool CodeSpecified { get => !string.IsNullOrWhiteSpace(Code); }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("text")]
            public string Text { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool TextSpecified { get => !string.IsNullOrWhiteSpace(Text); }
        }


        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
        public enum SGender
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("male")]
            Male,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("female")]
            Female,
        }
    }
}
