using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractBaseParamsUnifiedRealEstateComplexV02
    {
        public const string ROOT_NAME = "extract_base_params_unified_real_estate_complex";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_unified_real_estate_complex", Namespace = "", IsNullable = false)]
        public class ExtractBaseParamsUnifiedRealEstateComplex : ExtractV02Smev.ExtractBaseParams
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("unified_real_estate_complex_record")]
            public UnifiedRealEstateComplexRecordBaseParams UnifiedRealEstateComplexRecord { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("land_records")]
            public TCommonTypesObjectsV02.LandRecordsContoursLocation LandRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("build_records")]
            public TCommonTypesObjectsV02.BuildRecordsContoursLocation BuildRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("construction_records")]
            public TCommonTypesObjectsV02.ConstructionRecordsContoursLocation ConstructionRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("right_records")]
            public override TCommonTypesObjectsV02.RightRecordsBaseParams RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public override TCommonTypesObjectsV02.RestrictRecordsBaseParams RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

            [System.Xml.Serialization.XmlElementAttribute("ownerless_right_record")]
            public TCommonTypesObjectsV02.OwnerlessRightRecordOut OwnerlessRightRecord { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("deal_records")]
            public TCommonTypesObjectsV02.DealRecordsType DealRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("claim_records")]
            public TCommonTypesObjectsV02.ClaimRecordsOut ClaimRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("status")]
            public override string Status { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class UnifiedRealEstateComplexRecordBaseParams : ExtractV02Smev.BaseObjectRecordBaseParams<TCommonTypesObjectsV02.CadLinksRealEstateBase>
        {
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectCommonData Object { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cad_links")]
            public override TCommonTypesObjectsV02.CadLinksRealEstateBase CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            [System.Xml.Serialization.XmlElementAttribute("params")]
            public TCommonTypesObjectsV02.ParamsComplex Params { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public TAddressAllV02.AddressLocationConstruction AddressLocation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("special_notes")]
            public override string SpecialNotes { get; set; }
        }
    }
}
