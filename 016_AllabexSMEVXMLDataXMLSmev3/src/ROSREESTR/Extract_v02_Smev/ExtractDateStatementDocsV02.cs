using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractDateStatementDocsV02
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_date_statement_docs", Namespace = "", IsNullable = false)]
        public class ExtractDateStatementDocs
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("base_data")]
            public TCommonTypesObjectsV02.BaseData BaseData { get; set; }

            [System.Xml.Serialization.XmlArrayItemAttribute("received_request", IsNullable = false)]
            [System.Xml.Serialization.XmlArrayAttribute("received_requests")]
            public List<ExtractDateStatementDocs_ReceivedRequest> ReceivedRequests { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class ExtractDateStatementDocs_ReceivedRequest
        {
            [System.Xml.Serialization.XmlElementAttribute("date_receipt_reg_statement", DataType = "date")]
            public DateTime DateReceiptRegStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("urd_type")]
            public string UrdType { get; set; }
        }
    }
}
