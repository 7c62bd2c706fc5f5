using System;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractAboutPropertyBuildV02
    {
        public const string ROOT_NAME = "extract_about_property_build";

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class BuildRecordAboutProperty : ExtractV02Smev.BaseObjectRecordAboutProperty<TCommonTypesObjectsV02.CadLinksAll>
        {
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public override TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("object")]
            public TCommonTypesObjectsV02.ObjectCommonData Object { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cad_links")]
            public override TCommonTypesObjectsV02.CadLinksAll CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

            [System.Xml.Serialization.XmlElement("params")]
            public TCommonTypesObjectsV02.ParamsBuildAboutType Params { get; set; }

            [System.Xml.Serialization.XmlElement("address_location")]
            public TAddressAllV02.AddressLocationBuild AddressLocation { get; set; }

            [System.Xml.Serialization.XmlElement("cad_works")]
            public TCommonTypesObjectsV02.CadWorks CadWorks { get; set; }

            [System.Xml.Serialization.XmlElement("cost")]
            public override TCommonTypesObjectsV02.Cost Cost { get; set; }

            [System.Xml.Serialization.XmlElement("object_parts")]
            public TCommonTypesObjectsV02.BuildPartsProperty ObjectParts { get; set; }

            [System.Xml.Serialization.XmlElement("cultural_heritage")]
            public TCommonTypesObjectsV02.CulturalHeritage CulturalHeritage { get; set; }

            [System.Xml.Serialization.XmlElement("restrictions_encumbrances")]
            public TCommonTypesObjectsV02.RestrictionsEncumbrances RestrictionsEncumbrances { get; set; }

            [System.Xml.Serialization.XmlElement("contours")]
            public TCommonTypesObjectsV02.ContoursOKSOut Contours { get; set; }

            [System.Xml.Serialization.XmlElement("additional_contour_location")]
            public TCommonTypesObjectsV02.AdditionalContourLocationOut AdditionalContourLocation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("special_notes")]
            public override string SpecialNotes { get; set; }

        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_about_property_build", Namespace = "", IsNullable = false)]
        public partial class ExtractAboutPropertyBuild : ExtractV02Smev.ExtractAboutProperty
        {
            [System.Xml.Serialization.XmlElement("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElement("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElement("build_record")]
            public BuildRecordAboutProperty BuildRecord { get; set; }

            [System.Xml.Serialization.XmlElement("room_records")]
            public TCommonTypesObjectsV02.ParamsRoomObject RoomRecords { get; set; }

            [System.Xml.Serialization.XmlElement("car_parking_space_records")]
            public TCommonTypesObjectsV02.ParamsCarParkingSpaceObject CarParkingSpaceRecords { get; set; }

            [System.Xml.Serialization.XmlElement("right_records")]
            public override TCommonTypesObjectsV02.RightRecordsAboutProperty RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

            [System.Xml.Serialization.XmlElement("restrict_records")]
            public override TCommonTypesObjectsV02.RestrictRecordsBaseParams RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

            [System.Xml.Serialization.XmlElement("ownerless_right_record")]
            public TCommonTypesObjectsV02.OwnerlessRightRecordOut OwnerlessRightRecord { get; set; }

            [System.Xml.Serialization.XmlElement("claim_records")]
            public TCommonTypesObjectsV02.ClaimRecordsOut ClaimRecords { get; set; }

            [System.Xml.Serialization.XmlElement("deal_records")]
            public TCommonTypesObjectsV02.DealRecordsType DealRecords { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("recipient_statement")]
            public string RecipientStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("status")]
            public override string Status { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }
    }
}
