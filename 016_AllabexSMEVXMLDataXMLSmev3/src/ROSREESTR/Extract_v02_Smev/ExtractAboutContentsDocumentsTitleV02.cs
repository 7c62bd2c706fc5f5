using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractAboutContentsDocumentsTitleV02
    {
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public partial class ExtractAboutContentsDocumentsTitle_LegalDocument
        {
            [System.Xml.Serialization.XmlElementAttribute("underlying_document")]
            public TDocumentRequisitesV02.DocumentRequisites UnderlyingDocument { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("content_legal_document")]
            public string ContentLegalDocument { get; set; }
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_about_contents_documents_title", Namespace = "", IsNullable = false)]
        public partial class ExtractAboutContentsDocumentsTitle
        {

            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("base_data")]
            public TCommonTypesObjectsV02.BaseData BaseData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.CancelDate RecordInfo { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("legal_documents")]
            [System.Xml.Serialization.XmlArrayItemAttribute("legal_document", IsNullable = false)]
            public List<ExtractAboutContentsDocumentsTitle_LegalDocument> LegalDocuments { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }
    }
}
