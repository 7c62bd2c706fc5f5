using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;

using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequest;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    public class TRequest_v0_12
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.12/TRequest";

        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/TRequest.xsd");

        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("request", Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TRequest : Xml, IRequest
        {
            public TRequest()
            {
                Namespaces.Add("req", NAMESPACE);
            }

            /// <summary>
            /// Прикрепление файла заявления /file
            /// </summary>
            [XmlElement("statementFile")]
            public List<TStatementFile> StatementFile { get; set; }

            /// <summary>
            /// Прикрепление файлов-вложений к письму-запросу /file
            /// </summary>
            [XmlElement("file")]
            public List<TFile> File { get; set; }
            /// <summary>
            /// Тип запроса. sendDocuments – для подачи дополнительного письма-запроса об предоставлении сведений /requestType
            /// </summary>
            [XmlElement("requestType")]
            public DRequestType_v0_1.DRequestType? RequestType { get; set; }

            [XmlIgnore()]
            public bool RequestTypeSpecified => RequestType != null;

            [XmlElement("paperDocuments")]
            public bool? PaperDocuments { get; set; }

            [XmlIgnore()]
            public bool PaperDocumentsSpecified => PaperDocuments != null && PaperDocuments == true;
        }
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TStatementFile : TFile
        {
        }

        [XmlInclude(typeof(TStatementFile))]
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        public class TFile
        {
            /// <summary>
            /// Имя файла; Указывается имя файла /fileName
            /// </summary>
            [XmlElement("fileName")]
            public string FileName { get; set; }
            [XmlIgnore()]
            public bool FileNameSpecified => !string.IsNullOrWhiteSpace(FileName);
        }
    }
}
