using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractContractParticipationShareHoldingsV02
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_contract_participation_share_holdings", Namespace = "", IsNullable = false)]
        public class ExtractContractParticipationShareHoldings
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("land_record")]
            public TCommonTypesObjectsV02.LandRecordApartmentBuilding LandRecord { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("right_records")]
            public TCommonTypesObjectsV02.RightRecordsLitigationsObjections RightRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public TCommonTypesObjectsV02.RestrictRecordsMain RestrictRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("claim_records")]
            public TCommonTypesObjectsV02.ClaimRecordsOut ClaimRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("deal_records")]
            public TCommonTypesObjectsV02.DealRecordsShareHoldings DealRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }
    }
}
