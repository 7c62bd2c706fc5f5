using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractBaseParamsRoomV02
    {
        public const string ROOT_NAME = "extract_base_params_room";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_room", Namespace = "", IsNullable = false)]
        public class ExtractBaseParamsRoom : ExtractV02Smev.ExtractBaseParams
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("room_record")]
            public RoomRecordBaseParams RoomRecord { get; set; }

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
        public class RoomRecordBaseParams : ExtractV02Smev.BaseObjectRecordBaseParams<TCommonTypesObjectsV02.CadLinksRoom>
        {
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectCommonData Object { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cad_links")]
            public override TCommonTypesObjectsV02.CadLinksRoom CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            [System.Xml.Serialization.XmlElementAttribute("params")]
            public TCommonTypesObjectsV02.ParamsRoomBase Params { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("address_room")]
            public TAddressAllV02.AddressLocationRoom AddressRoom { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("location_in_build")]
            public TCommonTypesObjectsV02.LocationInBuild LocationInBuild { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("object_parts")]
            public TCommonTypesObjectsV02.RoomPartsProperty ObjectParts { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("special_notes")]
            public override string SpecialNotes { get; set; }
        }
    }
}
