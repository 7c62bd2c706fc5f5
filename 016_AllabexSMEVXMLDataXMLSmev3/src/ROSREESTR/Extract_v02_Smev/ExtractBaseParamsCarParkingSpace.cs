namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Корневой тип описывающего ЕГРН ОБЪЕКТ НЕДВИЖИМОГО ИМУЩЕСТВА - МАШИНО-МЕСТО
    /// </summary>
    public class ExtractBaseParamsCarParkingSpaceV02
    {
        public const string ROOT_NAME = "extract_base_params_car_parking_space";
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_car_parking_space", Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExtractBaseParamsCarParkingSpace : ExtractV02Smev.ExtractBaseParams
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("car_parking_space_record")]
            public ExtractBaseParamsCarParkingSpaceV02.CarParkingSpaceRecordBaseParams CarParkingSpaceRecord { get; set; }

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
        public class CarParkingSpaceRecordBaseParams : ExtractV02Smev.BaseObjectRecordBaseParams<TCommonTypesObjectsV02.CadLinksCarParkingSpaceBase>
        {
            [System.Xml.Serialization.XmlElement("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectCommonData Object { get; set; }

            [System.Xml.Serialization.XmlElement("cad_links")]
            public override TCommonTypesObjectsV02.CadLinksCarParkingSpaceBase CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public TCommonTypesObjectsV02.Area Params { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("address_room")]
            public TAddressAllV02.AddressLocationCarParkingSpace AddressRoom { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("location_in_build")]
            public TCommonTypesObjectsV02.LocationInBuild LocationInBuild { get; set; }

            [System.Xml.Serialization.XmlElement("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            [System.Xml.Serialization.XmlElement("special_notes")]
            public override string SpecialNotes { get; set; }
        }
    }
}
