using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractInfoPersonsWhoReceivedInfoAboutPropertyV02
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_info_persons_who_received_info_about_property", Namespace = "", IsNullable = false)]
        public class ExtractInfoPersonsWhoReceivedInfoAboutProperty
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequestPeriod DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("base_data")]
            public TCommonTypesObjectsV02.BaseData BaseData { get; set; }

            [System.Xml.Serialization.XmlArrayItemAttribute("note_issued", IsNullable = false)]
            [System.Xml.Serialization.XmlArrayAttribute("info_issued")]
            public List<ExtractInfoPersonsWhoReceivedInfoAboutProperty_NoteIssued> InfoIssued { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_reference")]
            public string RecipientReference { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class ExtractInfoPersonsWhoReceivedInfoAboutProperty_NoteIssued
        {
            [System.Xml.Serialization.XmlElementAttribute("person_receiving_info_about_property")]
            public string PersonReceivingInfoAboutProperty { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("date_issue", DataType = "date")]
            public DateTime DateIssue { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("reference_numb_extract")]
            public string ReferenceNumbExtract { get; set; }
        }
    }
}
