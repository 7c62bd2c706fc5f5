namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;

using System.Xml.Serialization;
using static TCommonTypesObjectsV02;
using static TDetailsStatementV02;
using static ExtractV02Smev;

public class ExtractAboutPropertyRoomV02
{
    public const string ROOT_NAME = "extract_about_property_room";

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlRootAttribute("extract_about_property_room", Namespace="", IsNullable=false)]
   public class ExtractAboutPropertyRoom : ExtractAboutProperty {

		[System.Xml.Serialization.XmlElementAttribute("details_statement")]
		public DetailsStatementRealty DetailsStatement { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("details_request")]
		public DetailsRequest DetailsRequest { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("room_record")]
		public RoomRecordAboutProperty RoomRecord { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("right_records")]
		public override RightRecordsAboutProperty RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

		[System.Xml.Serialization.XmlElementAttribute("restrict_records")]
		public override RestrictRecordsBaseParams RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

		[System.Xml.Serialization.XmlElementAttribute("ownerless_right_record")]
		public OwnerlessRightRecordOut OwnerlessRightRecord { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("claim_records")]
		public ClaimRecordsOut ClaimRecords { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("deal_records")]
		public DealRecordsType DealRecords { get; set; }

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
   public class RoomRecordAboutProperty : BaseObjectRecordAboutProperty<CadLinksRoomAll> {
		[System.Xml.Serialization.XmlElementAttribute("record_info")]
		public override RecordInfo RecordInfo { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object")]
		public ObjectCommonData Object { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_links")]
		public override CadLinksRoomAll CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

		[System.Xml.Serialization.XmlElementAttribute("params")]
		public ParamsRoomBase Params { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("address_room", IsNullable=false)]
		public TAddressAllV02.AddressLocationRoom AddressRoom { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_works", IsNullable=false)]
		public CadWorks CadWorks { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("location_in_build")]
		public LocationInBuild LocationInBuild { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cost", IsNullable=false)]
		public override Cost Cost { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cultural_heritage")]
		public CulturalHeritage CulturalHeritage { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("restrictions_encumbrances")]
		public RestrictionsEncumbrances RestrictionsEncumbrances { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object_parts")]
		public RoomPartsProperty ObjectParts { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("special_notes")]
		public override string SpecialNotes { get; set; }
	}
}
