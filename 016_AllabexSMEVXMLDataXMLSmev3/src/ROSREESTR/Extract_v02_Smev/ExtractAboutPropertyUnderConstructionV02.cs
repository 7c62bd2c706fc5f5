namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;

using System.Xml.Serialization;
using static TCommonTypesObjectsV02;
using static TDetailsStatementV02;
using static ExtractV02Smev;

public class ExtractAboutPropertyUnderConstructionV02
{
    public const string ROOT_NAME = "extract_about_property_under_construction";

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlRootAttribute("extract_about_property_under_construction", Namespace="", IsNullable=false)]
   public class ExtractAboutPropertyUnderConstruction : ExtractAboutProperty {

		[System.Xml.Serialization.XmlElementAttribute("details_statement")]
		public DetailsStatementRealty DetailsStatement { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("details_request")]
		public DetailsRequest DetailsRequest { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object_under_construction_record")]
		public UnderConstructionRecordAboutProperty ObjectUnderConstructionRecord { get; set; }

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
   public class UnderConstructionRecordAboutProperty : BaseObjectRecordAboutProperty<CadLinksUnderConstruction> {
		[System.Xml.Serialization.XmlElementAttribute("record_info")]
		public override RecordInfo RecordInfo { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object", IsNullable=false)]
		public ObjectCommonData Object { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_links", IsNullable=false)]
		public override CadLinksUnderConstruction CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

		[System.Xml.Serialization.XmlElementAttribute("params", IsNullable=false)]
		public ParamsUnderConstructionDegree Params { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("address_location")]
		public TAddressAllV02.AddressLocationConstruction AddressLocation { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_works", IsNullable=false)]
		public CadWorks CadWorks { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cost")]
		public override Cost Cost { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("restrictions_encumbrances")]
		public RestrictionsEncumbrancesNoPart RestrictionsEncumbrances { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("contours")]
		public ContoursOKSOut Contours { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("additional_contour_location")]
		public AdditionalContourLocationOut AdditionalContourLocation { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("special_notes")]
		public override string SpecialNotes { get; set; }
	}
}
