namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;

using System.Xml.Serialization;
using static TCommonTypesObjectsV02;
using static TDetailsStatementV02;
using static ExtractV02Smev;

public class ExtractAboutPropertyPropertyComplexV02
{
    public const string ROOT_NAME = "extract_about_property_property_complex";

   [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
   [System.SerializableAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlRootAttribute("extract_about_property_property_complex", Namespace="", IsNullable=false)]
   public class ExtractAboutPropertyPropertyComplex : ExtractAboutProperty {

		[System.Xml.Serialization.XmlElementAttribute("details_statement")]
		public DetailsStatementRealty DetailsStatement { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("details_request")]
		public DetailsRequest DetailsRequest { get; set; }

		[System.Xml.Serialization.XmlElementAttribute("property_complex_record")]
		public PropertyComplexRecordParams PropertyComplexRecord { get; set; }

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
}
