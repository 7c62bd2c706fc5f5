using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractRightsIndividAvailableRealEstateObjectsV02
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_rights_individ_available_real_estate_objects", Namespace = "", IsNullable = false)]
        public class ExtractRightsIndividAvailableRealEstateObjects
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public DetailsRequestPeriodHolder DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("base_data")]
            public TCommonTypesObjectsV02.BaseDataRightRestrictIndivid BaseData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class DetailsRequestPeriodHolder
        {
            [System.Xml.Serialization.XmlElementAttribute("date_received_request", DataType = "date")]
            public DateTime DateReceivedRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("date_receipt_request_reg_authority_rights", DataType = "date")]
            public DateTime DateReceiptRequestRegAuthorityRights { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("period")]
            public TDetailsStatementV02.PeriodStartEndAvailable Period { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("right_holder")]
            public string RightHolder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("objects_type")]
            public DetailsRequestPeriodHolder_ObjectsType ObjectsType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("required_territory")]
            public string RequiredTerritory { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class DetailsRequestPeriodHolder_ObjectsType
        {
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public string Type { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose { get; set; }
        }
    }
}
