using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    /// <summary>
    /// Подача дополнительного письма-запроса
    /// </summary>
    public class TRequestDocuments_v0_12
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.12/TRequestDocuments";

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("request", Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TRequestDocuments
        {
            /// <summary>
            /// Идентификатор запроса/заявления. В качестве идентификатора документа-заявления (запроса) должны выступать идентификаторы документов, зарегистрированных в ПРЗ (состоящие только из цифр)
            /// </summary>
            [XmlElement("statementRef")]
            public List<TStatementRef> StatementRef { get; set; }

            [XmlIgnore()]
            public bool RequestTypeSpecified => !string.IsNullOrWhiteSpace(RequestType);

            [XmlElement("requestType")]
            public string RequestType { get; set; } = "sendDocuments";
        }

        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TStatementRef
        {
            /// <summary>
            /// ЭП в виде файла открепленной подписи
            /// </summary>
            [XmlArrayItem("signature", IsNullable = false)]
            [XmlArray("fileSigDesc")]
            public List<TDocument_v0_1.TAttachmentFile> FileSigDesc { get; set; }

            /// <summary>
            /// Идентификатор запроса/заявления. В качестве идентификатора документа-заявления (запроса) должны выступать идентификаторы документов, зарегистрированных в ПРЗ (состоящие только из цифр)
            /// </summary>
            [XmlElement("documentRef")]
            public List<TDocumentRef> DocumentRef { get; set; }

            /// <summary>
            /// Уникальный идентификатор документа /Идентификатор запроса/заявления. В качестве идентификатора документа-заявления (запроса) должны выступать идентификаторы документов, зарегистрированных в ПРЗ (состоящие только из цифр)://tns:statementRef/@id
            /// </summary>
            [XmlAttribute("id")]
            public string ID { get; set; }
            [XmlIgnore()]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
        }

        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TFileInfo
        {
            [XmlElement("fileDesc", typeof(TDocument_v0_1.TFileDesc))]
            [XmlElement("fileSigDesc", typeof(TFileSigDesc))]
            public object Item { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TFileSigDesc
        {
            /// <summary>
            /// ЭП в виде файла открепленной подписи
            /// </summary>
            [XmlElement("signature")]
            public List<TDocument_v0_1.TAttachmentFile> Signature { get; set; }
        }

        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TDocumentRef
        {
            [XmlElement("fileInfo")]
            public TFileInfo FileInfo { get; set; }
            /// <summary>
            /// Уникальный идентификатор документа/;;tns:document/@id
            /// </summary>
            [XmlAttribute("id")]
            public string ID { get; set; }
            [XmlIgnore()]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
        }
    }
}
