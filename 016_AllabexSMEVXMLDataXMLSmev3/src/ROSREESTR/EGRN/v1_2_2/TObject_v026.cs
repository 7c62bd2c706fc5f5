using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    public class TObject_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/TObject";

        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("obj", NAMESPACE);

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestObject : TObject_v026.TBasicObject
        {
        }

        /// <remarks/>
        [XmlInclude(typeof(TObject_v026.TEGRNRequestObject))]
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TBasicObject : Xml, EgrnObject.IBasicObject
        {
            [XmlElement("objectTypeCode")]
            public string ObjectTypeCode { get; set; }
            [XmlIgnore]
            public bool ObjectTypeCodeSpecified => !string.IsNullOrWhiteSpace(ObjectTypeCode);

            [XmlElement("customTypeDesc")]
            public string CustomTypeDesc { get; set; }
            [XmlIgnore]
            public bool CustomTypeDescSpecified => !string.IsNullOrWhiteSpace(CustomTypeDesc);

            [XmlElement("cadastralNumber")]
            public TCadastralNumberBase CadastralNumber { get; set; }

            [XmlAttribute("_id", DataType = "token")]
            public string ID { get; set; }
            [XmlIgnore]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);

            public TBasicObject()
            {
                Namespaces.Add(TObject_v026.QualifiedName);
            }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TCadastralNumberBase : EgrnObject.ICadastralNumberBase<EgrnObject.CadastralNumberType>
        {
            [XmlElement("cadastralNumber", typeof(string))]
            [XmlElement("conditionalNumber", typeof(string))]
            [XmlElement("oldCadastralNumber", typeof(string))]
            [XmlChoiceIdentifier(nameof(NumberType))]
            public string Number { get; set; }
            [XmlIgnore]
            public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

            [XmlIgnore]
            public EgrnObject.CadastralNumberType NumberType { get; set; }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.8.4084.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TEGRNRequestCadastralBlock
        {
            [XmlElement("number")]
            public TCadastralNumberBase Number { get; set; }

            [XmlElement("Orient")]
            public string Orient { get; set; }
            [XmlIgnore]
            public bool OrientSpecified => !string.IsNullOrWhiteSpace(Orient);
        }
    }
}
