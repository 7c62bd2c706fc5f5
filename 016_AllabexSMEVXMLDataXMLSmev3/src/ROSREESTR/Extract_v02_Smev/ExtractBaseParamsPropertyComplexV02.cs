namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Корневой тип описывающего ЕГРН ОБЪЕКТ НЕДВИЖИМОГО ИМУЩЕСТВА - КОМПЛЕКС НЕДВИЖИМОГО ИМУЩЕСТВА
    /// </summary>
    public class ExtractBaseParamsPropertyComplexV02
    {
        public const string ROOT_NAME = "extract_base_params_property_complex_record";
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("extract_base_params_property_complex_record", Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExtractBaseParamsPropertyComplexRecord : ExtractV02Smev.ExtractBaseParams
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatementRealty DetailsStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("property_complex_record")]
            public TCommonTypesObjectsV02.PropertyComplexRecordParams PropertyComplexRecord { get; set; }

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
    }
}
