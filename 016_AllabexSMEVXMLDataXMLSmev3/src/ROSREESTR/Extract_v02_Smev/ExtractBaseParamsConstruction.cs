namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Корневой тип описывающего ЕГРН ОБЪЕКТ НЕДВИЖИМОГО ИМУЩЕСТВА - СООРУЖЕНИЕ
    /// </summary>
    public class ExtractBaseParamsConstructionV02
    {
        public const string ROOT_NAME = "extract_base_params_construction";
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_construction", Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExtractBaseParamsConstruction : ExtractV02Smev.ExtractBaseParams
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("construction_record")]
            public ExtractBaseParamsConstructionV02.ConstructionRecordBaseParams ConstructionRecord { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("room_records")]
            public TCommonTypesObjectsV02.RoomLocationInBuild RoomRecords { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("car_parking_space_records")]
            public TCommonTypesObjectsV02.CarParkingSpaceLocationInBuild CarParkingSpaceRecords { get; set; }

            [System.Xml.Serialization.XmlElement("right_records")]
            public override TCommonTypesObjectsV02.RightRecordsBaseParams RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

            [System.Xml.Serialization.XmlElement("restrict_records")]
            public override TCommonTypesObjectsV02.RestrictRecordsBaseParams RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ownerless_right_record")]
            public TCommonTypesObjectsV02.OwnerlessRightRecordOut OwnerlessRightRecord { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("deal_records")]
            public TCommonTypesObjectsV02.DealRecordsType DealRecords { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("claim_records")]
            public TCommonTypesObjectsV02.ClaimRecordsOut ClaimRecords { get; set; }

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
        public class ConstructionRecordBaseParams : ExtractV02Smev.BaseObjectRecordBaseParams<TCommonTypesObjectsV02.CadLinks>
        {
            [System.Xml.Serialization.XmlElement("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectCommonData Object { get; set; }

            [System.Xml.Serialization.XmlElement("cad_links")]
            public override TCommonTypesObjectsV02.CadLinks CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public TCommonTypesObjectsV02.ParamsConstructionAll Params { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public TAddressAllV02.AddressLocationConstruction AddressLocation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object_parts")]
            public TCommonTypesObjectsV02.ConstructionPartsProperty ObjectParts { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("contours")]
            public TCommonTypesObjectsV02.ContoursOKSOut Contours { get; set; }

            [System.Xml.Serialization.XmlElement("special_notes")]
            public override string SpecialNotes { get; set; }
        }
    }
}
