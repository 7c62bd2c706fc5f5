using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    public class Commons_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/Commons";
        public Commons_v0_1()
        {

        }

      
        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public class TNote : EgrnCommons.INote
        {
            /// <remarks/>
            [XmlElement("code")]
            public string Code
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool CodeSpecified
            {
                get => !string.IsNullOrWhiteSpace(Code);
            }
            /// <remarks/>
            [XmlElement("text")]
            public string Text
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool TextSpecified
            {
                get => !string.IsNullOrWhiteSpace(Text);
            }
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum SGender
        {
            /// <remarks/>
            [XmlEnum("male")]
            Male,
            /// <remarks/>
            [XmlEnum("female")]
            Female,
        }

    }
}
