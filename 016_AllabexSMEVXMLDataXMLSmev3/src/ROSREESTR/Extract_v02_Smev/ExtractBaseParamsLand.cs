namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Корневой тип описывающего ЕГРН ОБЪЕКТ НЕДВИЖИМОГО ИМУЩЕСТВА с типом ЗЕМЕЛЬНЫЙ УЧАСТОК
    /// </summary>
    public class ExtractBaseParamsLandV02
    {
        public const string ROOT_NAME = "extract_base_params_land";
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_land", Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExtractBaseParamsLand : ExtractV02Smev.ExtractBaseParams<TCommonTypesObjectsV02.RestrictRecordsBaseParamsLand, TCommonTypesObjectsV02.RestrictRecordLandType, TCommonTypesObjectsV02.RestrictionsEncumbrancesDataLand>
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("land_record")]
            public ExtractBaseParamsLandV02.LandRecordBaseParams LandRecord { get; set; }

            [System.Xml.Serialization.XmlElement("right_records")]
            public override TCommonTypesObjectsV02.RightRecordsBaseParams RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

            [System.Xml.Serialization.XmlElement("restrict_records")]
            public override TCommonTypesObjectsV02.RestrictRecordsBaseParamsLand RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("deal_records")]
            public TCommonTypesObjectsV02.DealRecordsType DealRecords { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("claim_records")]
            public TCommonTypesObjectsV02.ClaimRecordsOut ClaimRecords { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("non_registrabilitys")]
            public TCommonTypesObjectsV02.NonRegistrabilitys NonRegistrabilitys { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("status")]
            public override string Status { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LandRecordBaseParams : ExtractV02Smev.BaseObjectRecordBaseParams<TCommonTypesObjectsV02.CadLinksLandAll>
        {
            [System.Xml.Serialization.XmlElement("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectLandAndWithdrawal Object { get; set; }

            [System.Xml.Serialization.XmlElement("cad_links")]
            public override TCommonTypesObjectsV02.CadLinksLandAll CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public TCommonTypesObjectsV02.ParamsLandCategoryUses Params { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public TAddressAllV02.AddressLocationLand AddressLocation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object_parts")]
            public TCommonTypesObjectsV02.LandPartsProperty ObjectParts { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("contours_location")]
            public TCommonTypesObjectsV02.ContoursZUOut ContoursLocation { get; set; }

            [System.Xml.Serialization.XmlElement("special_notes")]
            public override string SpecialNotes { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("cad_works")]
            public TCommonTypesObjectsV02.CadWorks CadWorks { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("zones_and_boundaries")]
            public TCommonTypesObjectsV02.ZonesAndBoundaries ZonesAndBoundaries { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("actual_unverified_data")]
            public ExtractBaseParamsLandV02.LandRecordBaseParams_ActualUnverifiedData ActualUnverifiedData { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LandRecordBaseParams_ActualUnverifiedData
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("category")]
            public ExtractBaseParamsLandV02.LandRecordBaseParams_ActualUnverifiedData_Category Category { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("permitted_use")]
            public TCommonTypesObjectsV02.AllowedUse PermittedUse { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("area")]
            public TCommonTypesObjectsV02.LandArea Area { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class LandRecordBaseParams_ActualUnverifiedData_Category
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public TDictV02.Dict Type { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayAttribute("underlying_docs")]
            [System.Xml.Serialization.XmlArrayItemAttribute("underlying_doc", IsNullable = false)]
            public System.Collections.Generic.List<TDocumentRequisitesV02.DocumentRequisites> UnderlyingDocs { get; set; }
        }
    }
}
