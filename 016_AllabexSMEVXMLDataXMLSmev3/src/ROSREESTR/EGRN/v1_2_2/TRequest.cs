using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequest;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;

public class TRequestDocuments_v026
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/TRequestDocuments";

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlRoot("request", Namespace = NAMESPACE, IsNullable = false)]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TRequestDocuments
    {
        [System.Xml.Serialization.XmlElementAttribute("statementRef")]
        public List<TStatementRef>? StatementRef { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("requestType")]
        public string? RequestType { get; set; } = "sendDocuments";

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestTypeSpecified => !string.IsNullOrWhiteSpace(RequestType);
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TStatementRef
    {
        [System.Xml.Serialization.XmlArrayAttribute("fileSigDesc")]
        [System.Xml.Serialization.XmlArrayItemAttribute("signature", IsNullable = false)]
        public List<TDocument_v026.TAttachmentFile>? FileSigDesc { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("documentRef")]
        public List<TDocumentRef>? DocumentRef { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public string? ID { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TFileInfo
    {
        [System.Xml.Serialization.XmlElementAttribute("fileDesc", typeof(TDocument_v026.TFileDesc), IsNullable = false)]
        [System.Xml.Serialization.XmlElementAttribute("fileSigDesc", typeof(TFileSigDesc), IsNullable = false)]
        public object? FileInfo { get; set; }
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TFileSigDesc
    {
        [System.Xml.Serialization.XmlElementAttribute("signature")]
        public List<TDocument_v026.TAttachmentFile>? Signature { get; set; }
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TDocumentRef
    {
        [System.Xml.Serialization.XmlElementAttribute("fileInfo")]
        public TFileInfo? FileInfo { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public string? ID { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
    }

}

public class TRequest_v026
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/TRequest";

    public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/TRequest.xsd");

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlRoot("request", Namespace = NAMESPACE, IsNullable = false)]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TRequest : Allabex.SMEV.XML.XML.Xml, IRequest
    {
        public TRequest() : base()
        {
            Namespaces.Add("req", NAMESPACE);
        }

        [System.Xml.Serialization.XmlElementAttribute("statementFile")]
        public List<TStatementFile>? StatementFile { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("file")]
        public List<TFile>? File { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("requestType")]
        public Dictionary.DRequestType_v026.DRequestType? RequestType { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestTypeSpecified => RequestType != null;

        [System.Xml.Serialization.XmlElementAttribute("paperDocuments")]
        public bool? PaperDocuments { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaperDocumentsSpecified => PaperDocuments != null && (bool)PaperDocuments;
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TStatementFile : TFile
    {
    }

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlInclude(typeof(TStatementFile))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public class TFile
    {
        [System.Xml.Serialization.XmlElementAttribute("fileName")]
        public string? FileName { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FileNameSpecified => !string.IsNullOrWhiteSpace(FileName);
    }
}
