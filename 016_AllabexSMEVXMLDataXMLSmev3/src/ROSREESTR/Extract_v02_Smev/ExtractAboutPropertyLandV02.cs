namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;

using System.Xml.Serialization;
using static TCommonTypesObjectsV02;
using static TDetailsStatementV02;
using static ExtractV02Smev;
using System.Collections.Generic;

public class ExtractAboutPropertyLandV02
{
    public const string ROOT_NAME = "extract_about_property_land";

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlRootAttribute("extract_about_property_land", Namespace="", IsNullable=false)]
   public class ExtractAboutPropertyLand : ExtractAboutProperty<RestrictRecordsBaseParamsLand, RestrictRecordLandType, RestrictionsEncumbrancesDataLand> {

		[System.Xml.Serialization.XmlElementAttribute("details_statement")]
		public DetailsStatementRealty DetailsStatement { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("details_request")]
		public DetailsRequest DetailsRequest { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("land_record")]
		public LandRecordAboutProperty LandRecord { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("right_records")]
		public override RightRecordsAboutProperty RightRecords { get => base.RightRecords; set => base.RightRecords = value; }

		[System.Xml.Serialization.XmlElementAttribute("restrict_records")]
		public override RestrictRecordsBaseParamsLand RestrictRecords { get => base.RestrictRecords; set => base.RestrictRecords = value; }

		[System.Xml.Serialization.XmlElementAttribute("ownerless_right_record")]
		public OwnerlessRightRecordOut OwnerlessRightRecord { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("claim_records")]
		public ClaimRecordsOut ClaimRecords { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("deal_records")]
		public DealRecordsType DealRecords { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("NonRegistrabilitys")]
		public NonRegistrabilitys NonRegistrabilitys { get; set; }
		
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
   public class LandRecordAboutProperty : BaseObjectRecordAboutProperty<CadLinksLandAll> {
		[System.Xml.Serialization.XmlElementAttribute("record_info")]
		public override RecordInfo RecordInfo { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object", IsNullable=false)]
		public ObjectLand Object { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("apartment_building", IsNullable=false)]
		public ApartmentBuildingUse ApartmentBuilding { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_links", IsNullable=false)]
		public override CadLinksLandAll CadLinks { get => base.CadLinks; set => base.CadLinks = value; }

		[System.Xml.Serialization.XmlElementAttribute("params", IsNullable=false)]
		public ParamsLandCategoryUses Params { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("address_location", IsNullable=false)]
		public TAddressAllV02.AddressLocationLand AddressLocation { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cad_works", IsNullable=false)]
		public CadWorks CadWorks { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("zones_and_boundaries", IsNullable=false)]
		public ZonesAndBoundaries ZonesAndBoundaries { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("survey_boundaries")]
		public SurveyBoundaries SurveyBoundaries { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("natural_objects")]
		public NaturalObjects NaturalObjects { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("government_land_supervision")]
		public GovernmentLandSupervision GovernmentLandSupervision { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("cost", IsNullable=false)]
		public override Cost Cost { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("object_parts")]
		public LandPartsProperty ObjectParts { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("restrictions_encumbrances")]
		public RestrictionsEncumbrances RestrictionsEncumbrances { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("contours_location", IsNullable=false)]
		public ContoursLocationBorders ContoursLocation { get; set; }
		
		[System.Xml.Serialization.XmlElementAttribute("special_notes")]
		public override string SpecialNotes { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("actual_unverified_data")]
		public LandRecordAboutProperty_ActualUnverifiedData ActualUnverifiedData { get; set; }

	}

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
   public class LandRecordAboutProperty_ActualUnverifiedData {

      private LandRecordAboutProperty_ActualUnverifiedData_Category categoryField;

      private AllowedUse permittedUseField;

      private LandArea areaField;

      [System.Xml.Serialization.XmlElementAttribute("category")]
      public LandRecordAboutProperty_ActualUnverifiedData_Category Category {
         get { return this.categoryField; }
         set { this.categoryField = value; }
      }

      [System.Xml.Serialization.XmlElementAttribute("permitted_use", IsNullable=false)]
      public AllowedUse PermittedUse {
         get { return this.permittedUseField; }
         set { this.permittedUseField = value; }
      }

      [System.Xml.Serialization.XmlElementAttribute("area")]
      public LandArea Area {
         get { return this.areaField; }
         set { this.areaField = value; }
      }
   }

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
   public class LandRecordAboutProperty_ActualUnverifiedData_Category {

      private TDictV02.Dict typeField;

      private List<TDocumentRequisitesV02.DocumentRequisites> underlyingDocsField;

      [System.Xml.Serialization.XmlElementAttribute("type")]
      public TDictV02.Dict Type {
         get { return this.typeField; }
         set { this.typeField = value; }
      }

      [System.Xml.Serialization.XmlArrayAttribute("underlying_docs")]
      [System.Xml.Serialization.XmlArrayItemAttribute("underlying_doc", IsNullable=false)]
      public List<TDocumentRequisitesV02.DocumentRequisites> UnderlyingDocs {
         get { return this.underlyingDocsField; }
         set { this.underlyingDocsField = value; }
      }
   }

}
