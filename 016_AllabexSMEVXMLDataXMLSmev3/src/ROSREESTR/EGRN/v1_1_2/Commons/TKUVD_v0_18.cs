namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
	using System.Xml.Serialization;

	/// <remarks/>
	public class TKUVD_v0_18 {

		public const string NAMESPACE = "http://rosreestr.ru/services/v0.18/KUVD";

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	[System.Xml.Serialization.XmlRootAttribute("kuvdBook", Namespace="http://rosreestr.ru/services/v0.18/KUVD", IsNullable=false)]
	public class TKUVDBook {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("name")]
		public string Name { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number")]
		public string Number { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("year")]
		public string Year { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool YearSpecified => !string.IsNullOrWhiteSpace(Year);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regRightAuthorityName")]
		public string RegRightAuthorityName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegRightAuthorityNameSpecified => !string.IsNullOrWhiteSpace(RegRightAuthorityName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regRightAuthorityCode")]
		public string RegRightAuthorityCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegRightAuthorityCodeSpecified => !string.IsNullOrWhiteSpace(RegRightAuthorityCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("status")]
		public DBookStatus? Status { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatusSpecified => Status != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("finalCounter", DataType="integer")]
		public string FinalCounter { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FinalCounterSpecified => !string.IsNullOrWhiteSpace(FinalCounter);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dateOpen")]
		public System.DateTime? DateOpen { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DateOpenSpecified => DateOpen != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dateClose")]
		public System.DateTime? DateClose { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DateCloseSpecified => DateClose != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("inheritedParams")]
		public TKUVDBookInheritedParams InheritedParams { get; set; }

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("note")]
		public System.Collections.Generic.List<TKUVDNote> Note { get; set; }

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("bookNmbrUis")]
		public string BookNmbrUis { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BookNmbrUisSpecified => !string.IsNullOrWhiteSpace(BookNmbrUis);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDBookInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("expertStrt")]
		public string ExpertStrt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ExpertStrtSpecified => !string.IsNullOrWhiteSpace(ExpertStrt);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("expertStop")]
		public string ExpertStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ExpertStopSpecified => !string.IsNullOrWhiteSpace(ExpertStop);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("recordStrt")]
		public string RecordStrt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RecordStrtSpecified => !string.IsNullOrWhiteSpace(RecordStrt);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("recordStop")]
		public string RecordStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RecordStopSpecified => !string.IsNullOrWhiteSpace(RecordStop);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("forPackets")]
		public string ForPackets { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ForPacketsSpecified => !string.IsNullOrWhiteSpace(ForPackets);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("statusHed")]
		public string StatusHed { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatusHedSpecified => !string.IsNullOrWhiteSpace(StatusHed);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerName")]
		public string OwnerName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerNameSpecified => !string.IsNullOrWhiteSpace(OwnerName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerCode")]
		public string OwnerCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerCodeSpecified => !string.IsNullOrWhiteSpace(OwnerCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updDate", DataType="date")]
		public System.DateTime? UpdDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdDateSpecified => UpdDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updExpert")]
		public string UpdExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdExpertSpecified => !string.IsNullOrWhiteSpace(UpdExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updOwner")]
		public string UpdOwner { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdOwnerSpecified => !string.IsNullOrWhiteSpace(UpdOwner);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("insDate", DataType="date")]
		public System.DateTime? InsDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool InsDateSpecified => InsDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("insExpert")]
		public string InsExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool InsExpertSpecified => !string.IsNullOrWhiteSpace(InsExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sourceRec")]
		public string SourceRec { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SourceRecSpecified => !string.IsNullOrWhiteSpace(SourceRec);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("commentary")]
		public string Commentary { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CommentarySpecified => !string.IsNullOrWhiteSpace(Commentary);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sourceType")]
		public string SourceType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SourceTypeSpecified => !string.IsNullOrWhiteSpace(SourceType);
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TKUVDOrgInheritedParams))]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDOtherSubjectInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("nameShrt")]
		public string NameShrt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NameShrtSpecified => !string.IsNullOrWhiteSpace(NameShrt);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDNote : Commons_v0_1.TNote {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("author")]
		public string Author { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthorSpecified => !string.IsNullOrWhiteSpace(Author);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("receiveDate")]
		public System.DateTime? ReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReceiveDateSpecified => ReceiveDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("moscowReceiveDate")]
		public System.DateTime? MoscowReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MoscowReceiveDateSpecified => MoscowReceiveDate != null;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	[System.Xml.Serialization.XmlRootAttribute("kuvdRecord", Namespace="http://rosreestr.ru/services/v0.18/KUVD", IsNullable=false)]
	public class TKUVDRecord : TBookRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("actionCode")]
		public string ActionCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ActionCodeSpecified => !string.IsNullOrWhiteSpace(ActionCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("action")]
		public string Action { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ActionSpecified => !string.IsNullOrWhiteSpace(Action);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("receivingMethodCode")]
		public Dictionary.DReceivingMethod_v0_1.DReceivingMethod? ReceivingMethodCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReceivingMethodCodeSpecified => ReceivingMethodCode != null;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("details")]
		public System.Collections.Generic.List<TKUVDStatementDetails> Details { get; set; }

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("hasReceipt")]
		public bool? HasReceipt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasReceiptSpecified => HasReceipt != null && HasReceipt.Value;

  

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("resultInfo")]
		public TKUVDRecordResultInfo ResultInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("editedData")]
		public System.Collections.Generic.List<TKUVDRecordEditData> EditedData { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("inheritedParams")]
		public TKUVDRecordInheritedParams InheritedParams { get; set; }

		public TKUVDRecord() {
			this.HasReceipt = false;
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDStatementDetails {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("documentsQuantity", DataType="integer")]
		public string DocumentsQuantity { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocumentsQuantitySpecified => !string.IsNullOrWhiteSpace(DocumentsQuantity);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pageQuantity", DataType="integer")]
		public string PageQuantity { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PageQuantitySpecified => !string.IsNullOrWhiteSpace(PageQuantity);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("subjects")]
		public System.Collections.Generic.List<TSubject_v0_1.TBasicStatementSubject> Subjects { get; set; }

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("objects")]
		public TStatementCommons_v0_1.TStatementObjects Objects { get; set; }

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("documents")]
		public System.Collections.Generic.List<TKUVDSomeDocument> Documents { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("subjectsInheritedParams")]
		public System.Collections.Generic.List<TKUVDRecordSubjectsInheritedParams> SubjectsInheritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("representativesIneritedParams")]
		public System.Collections.Generic.List<TKUVDRecordRepresentativeInheritedParams> RepresentativesIneritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("objectsInheritedParams")]
		public System.Collections.Generic.List<TKUVDRecordObjectInheritedParams> ObjectsInheritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("statementID", DataType="token")]
		public string StatementID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatementIDSpecified => !string.IsNullOrWhiteSpace(StatementID);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDDocTypes : TDocument_v0_1.DocumentTypes {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("documentTypeName")]
		public string DocumentTypeName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocumentTypeNameSpecified => !string.IsNullOrWhiteSpace(DocumentTypeName);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDPaymentDocument : TDocument_v0_1.TPaymentDocument {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("inheritedParams")]
		public TKUVDPaymentDocumentInheritedParams InheritedParams { get; set; }
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDPaymentDocumentInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("paymentInvoice")]
		public string PaymentInvoice { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentInvoiceSpecified => !string.IsNullOrWhiteSpace(PaymentInvoice);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentBack")]
		public string PaymentBack { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentBackSpecified => !string.IsNullOrWhiteSpace(PaymentBack);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentPurpose")]
		public string PaymentPurpose { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentPurposeSpecified => !string.IsNullOrWhiteSpace(PaymentPurpose);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentOkato")]
		public string PaymentOkato { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentOkatoSpecified => !string.IsNullOrWhiteSpace(PaymentOkato);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ks")]
		public string KS { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool KSSpecified => !string.IsNullOrWhiteSpace(KS);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("payerType")]
		public string PayerType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PayerTypeSpecified => !string.IsNullOrWhiteSpace(PayerType);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentBase")]
		public string PaymentBase { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentBaseSpecified => !string.IsNullOrWhiteSpace(PaymentBase);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentConfirm")]
		public string PaymentConfirm { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentConfirmSpecified => !string.IsNullOrWhiteSpace(PaymentConfirm);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("recievePaymentDate")]
		public string RecievePaymentDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RecievePaymentDateSpecified => !string.IsNullOrWhiteSpace(RecievePaymentDate);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("needConfirmPayment")]
		public string NeedConfirmPayment { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NeedConfirmPaymentSpecified => !string.IsNullOrWhiteSpace(NeedConfirmPayment);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("representation")]
		public string Representation { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RepresentationSpecified => !string.IsNullOrWhiteSpace(Representation);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentDirection")]
		public string PaymentDirection { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentDirectionSpecified => !string.IsNullOrWhiteSpace(PaymentDirection);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentCode")]
		public string PaymentCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentCodeSpecified => !string.IsNullOrWhiteSpace(PaymentCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentStatus")]
		public string PaymentStatus { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PaymentStatusSpecified => !string.IsNullOrWhiteSpace(PaymentStatus);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment")]
		public string Comment { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CommentSpecified => !string.IsNullOrWhiteSpace(Comment);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDSomeDocument {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("document", typeof(TKUVDDocument))]
		[System.Xml.Serialization.XmlElementAttribute("outDocument", typeof(TKUVDDocument))]
		[System.Xml.Serialization.XmlElementAttribute("paymentDocument", typeof(TKUVDPaymentDocument))]
		[System.Xml.Serialization.XmlElementAttribute("requestedDocument", typeof(TKUVDDocument))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
		public object Item { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public TKUVDSomeDocumentItemChoiceType4 ItemElementName { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("_id", DataType="token")]
		public string ID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDDocument {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("documentTypes")]
		public System.Collections.Generic.List<TKUVDDocTypes> DocumentTypes { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("name")]
		public string Name { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number")]
		public string Number { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("issueDate", DataType="date")]
		public System.DateTime? IssueDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IssueDateSpecified => IssueDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("attachments")]
		public System.Collections.Generic.List<TDocument_v0_1.TAttachment> Attachments { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("notes")]
		public System.Collections.Generic.List<Commons_v0_1.TNote> Notes { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("series")]
		public string Series { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SeriesSpecified => !string.IsNullOrWhiteSpace(Series);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("issuer")]
		public TDocument_v0_1.TIssuerInfo Issuer { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("durationStart", DataType="date")]
		public System.DateTime? DurationStart { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DurationStartSpecified => DurationStart != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("durationStop", DataType="date")]
		public System.DateTime? DurationStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DurationStopSpecified => DurationStop != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("notaryInfo")]
		public TDocument_v0_1.TNotaryInfo NotaryInfo { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("inheritedParams")]
		public TKUVDDocInheritedParams InheritedParams { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDDocInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("receiverName")]
		public string ReceiverName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReceiverNameSpecified => !string.IsNullOrWhiteSpace(ReceiverName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regNum")]
		public string RegNum { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegNumSpecified => !string.IsNullOrWhiteSpace(RegNum);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regOrgan")]
		public string RegOrgan { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegOrganSpecified => !string.IsNullOrWhiteSpace(RegOrgan);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regDate", DataType="date")]
		public System.DateTime? RegDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegDateSpecified => RegDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("descr")]
		public string Descr { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DescrSpecified => !string.IsNullOrWhiteSpace(Descr);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("methodIssuance")]
		public string MethodIssuance { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MethodIssuanceSpecified => !string.IsNullOrWhiteSpace(MethodIssuance);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("form")]
		public string Form { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FormSpecified => !string.IsNullOrWhiteSpace(Form);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("status")]
		public string Status { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatusSpecified => !string.IsNullOrWhiteSpace(Status);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("expert")]
		public string Expert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ExpertSpecified => !string.IsNullOrWhiteSpace(Expert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("certifying")]
		public string Certifying { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CertifyingSpecified => !string.IsNullOrWhiteSpace(Certifying);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mail")]
		public string Mail { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MailSpecified => !string.IsNullOrWhiteSpace(Mail);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ordr")]
		public string Ordr { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OrdrSpecified => !string.IsNullOrWhiteSpace(Ordr);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerCode")]
		public string OwnerCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerCodeSpecified => !string.IsNullOrWhiteSpace(OwnerCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("smevId")]
		public string SmevId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SmevIdSpecified => !string.IsNullOrWhiteSpace(SmevId);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordSubjectsInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("personInheritedParams")]
		public TKUVDPersonInheritedParams PersonInheritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("organizationInheritedParams")]
		public TKUVDOrgInheritedParams OrganizationInheritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ohterSubjectInheritedParams")]
		public TKUVDOtherSubjectInheritedParams OhterSubjectInheritedParams { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("crtOut")]
		public string CrtOut { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CrtOutSpecified => !string.IsNullOrWhiteSpace(CrtOut);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("suspendSend")]
		public string SuspendSend { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SuspendSendSpecified => !string.IsNullOrWhiteSpace(SuspendSend);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("refuseSend")]
		public string RefuseSend { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RefuseSendSpecified => !string.IsNullOrWhiteSpace(RefuseSend);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dopEmail")]
		public string DopEmail { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DopEmailSpecified => !string.IsNullOrWhiteSpace(DopEmail);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declBadDocs")]
		public string DeclBadDocs { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeclBadDocsSpecified => !string.IsNullOrWhiteSpace(DeclBadDocs);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declNotReceipt")]
		public string DeclNotReceipt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeclNotReceiptSpecified => !string.IsNullOrWhiteSpace(DeclNotReceipt);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declStop")]
		public string DeclStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeclStopSpecified => !string.IsNullOrWhiteSpace(DeclStop);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declHypothec")]
		public string DeclHypothec { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeclHypothecSpecified => !string.IsNullOrWhiteSpace(DeclHypothec);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transferName")]
		public string TransferName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool TransferNameSpecified => !string.IsNullOrWhiteSpace(TransferName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("phoneNumber")]
		public string PhoneNumber { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PhoneNumberSpecified => !string.IsNullOrWhiteSpace(PhoneNumber);
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("subjectID")]
		public string SubjectID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SubjectIDSpecified => !string.IsNullOrWhiteSpace(SubjectID);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDPersonInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("married")]
		public string Married { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MarriedSpecified => !string.IsNullOrWhiteSpace(Married);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("position")]
		public string Position { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PositionSpecified => !string.IsNullOrWhiteSpace(Position);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDOrgInheritedParams : TKUVDOtherSubjectInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("okpo")]
		public string Okpo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OkpoSpecified => !string.IsNullOrWhiteSpace(Okpo);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("opf")]
		public string OPF { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OPFSpecified => !string.IsNullOrWhiteSpace(OPF);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sppType")]
		public string SppType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SppTypeSpecified => !string.IsNullOrWhiteSpace(SppType);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("idDocumentId")]
		public string IDDocumentId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDDocumentIdSpecified => !string.IsNullOrWhiteSpace(IDDocumentId);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordRepresentativeInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("nameShrt")]
		public string NameShrt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NameShrtSpecified => !string.IsNullOrWhiteSpace(NameShrt);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("okato")]
		public string OKATO { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OKATOSpecified => !string.IsNullOrWhiteSpace(OKATO);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declarantTypeName")]
		public string DeclarantTypeName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeclarantTypeNameSpecified => !string.IsNullOrWhiteSpace(DeclarantTypeName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("agentTypeName")]
		public string AgentTypeName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AgentTypeNameSpecified => !string.IsNullOrWhiteSpace(AgentTypeName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dateStart", DataType="date")]
		public System.DateTime? DateStart { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DateStartSpecified => DateStart != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dateEnd", DataType="date")]
		public System.DateTime? DateEnd { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DateEndSpecified => DateEnd != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("base")]
		public string Base { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BaseSpecified => !string.IsNullOrWhiteSpace(Base);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("firstAgent")]
		public string FirstAgent { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FirstAgentSpecified => !string.IsNullOrWhiteSpace(FirstAgent);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("subjType")]
		public string SubjType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SubjTypeSpecified => !string.IsNullOrWhiteSpace(SubjType);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("opf")]
		public string OPF { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OPFSpecified => !string.IsNullOrWhiteSpace(OPF);
    
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("subjectID")]
		public string SubjectID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SubjectIDSpecified => !string.IsNullOrWhiteSpace(SubjectID);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordObjectInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("сommentary")]
		public string Сommentary { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool СommentarySpecified => !string.IsNullOrWhiteSpace(Сommentary);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("purposeName")]
		public string PurposeName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PurposeNameSpecified => !string.IsNullOrWhiteSpace(PurposeName);
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("objectID", DataType="token")]
		public string ObjectID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ObjectIDSpecified => !string.IsNullOrWhiteSpace(ObjectID);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordResultInfo {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("result")]
		public string Result { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ResultSpecified => !string.IsNullOrWhiteSpace(Result);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("author")]
		public TAuthorSubject Author { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("receiveDate")]
		public System.DateTime? ReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReceiveDateSpecified => ReceiveDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("moscowReceiveDate")]
		public System.DateTime? MoscowReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MoscowReceiveDateSpecified => MoscowReceiveDate != null;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("decisionDate", typeof(System.DateTime), DataType="date")]
		[System.Xml.Serialization.XmlElementAttribute("decisionNumber", typeof(string))]
		[System.Xml.Serialization.XmlElementAttribute("kuaNumber", typeof(string))]
		[System.Xml.Serialization.XmlElementAttribute("moscowDecisionDate", typeof(System.DateTime), DataType="date")]
		[System.Xml.Serialization.XmlElementAttribute("moscowNotificationDate", typeof(System.DateTime), DataType="date")]
		[System.Xml.Serialization.XmlElementAttribute("notificationDate", typeof(System.DateTime), DataType="date")]
		[System.Xml.Serialization.XmlElementAttribute("notificationNumber", typeof(string))]
		[System.Xml.Serialization.XmlElementAttribute("notificationType", typeof(string))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
		public object[] Items { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public TKUVDRecordResultInfoItemsChoiceType[] ItemsElementName { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("inheritedParams")]
		public TResultInfoInheritedParams InheritedParams { get; set; }
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TAuthorSubject {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("createDate")]
		public System.DateTime? CreateDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthorCreateDateSpecified => CreateDate != null;

        [System.Xml.Serialization.XmlIgnore]
        public bool CreateDateSpecified => CreateDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("authorPerson", typeof(TAuthorPerson))]
		[System.Xml.Serialization.XmlElementAttribute("systemName", typeof(string))]
		public object Item { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ItemSpecified {
            get {
                var result = Item as string;
                return result != null ? !string.IsNullOrWhiteSpace(result) : Item != null;
            }
        }
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TAuthorPerson {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("role")]
		public string Role { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RoleSpecified => !string.IsNullOrWhiteSpace(Role);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("login")]
		public string Login { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool LoginSpecified => !string.IsNullOrWhiteSpace(Login);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("department")]
		public TDepartament Department { get; set; }
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TDepartament {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("esto", DataType="integer")]
		public string Esto { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool EstoSpecified => !string.IsNullOrWhiteSpace(Esto);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("region", DataType="integer")]
		public string Region { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegionSpecified => !string.IsNullOrWhiteSpace(Region);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("shortTitle")]
		public string ShortTitle { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ShortTitleSpecified => !string.IsNullOrWhiteSpace(ShortTitle);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TResultInfoInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("authorName")]
		public string AuthorName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthorNameSpecified => !string.IsNullOrWhiteSpace(AuthorName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("decAct")]
		public string DecAct { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DecActSpecified => !string.IsNullOrWhiteSpace(DecAct);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("datePlan", DataType="date")]
		public System.DateTime? DatePlan { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DatePlanSpecified => DatePlan != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerId")]
		public string OwnerId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerIdSpecified => !string.IsNullOrWhiteSpace(OwnerId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerCode")]
		public string OwnerCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerCodeSpecified => !string.IsNullOrWhiteSpace(OwnerCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerLink")]
		public string OwnerLink { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerLinkSpecified => !string.IsNullOrWhiteSpace(OwnerLink);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ownerName")]
		public string OwnerName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OwnerNameSpecified => !string.IsNullOrWhiteSpace(OwnerName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("insExpert")]
		public string InsExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool InsExpertSpecified => !string.IsNullOrWhiteSpace(InsExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updDate", DataType="date")]
		public System.DateTime? UpdDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdDateSpecified => UpdDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updExpert")]
		public string UpdExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdExpertSpecified => !string.IsNullOrWhiteSpace(UpdExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("objId")]
		public string ObjId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ObjIdSpecified => !string.IsNullOrWhiteSpace(ObjId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("active")]
		public bool? Active { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ActiveSpecified => Active != null && Active.Value;

    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordEditData {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("authorSubject")]
		public TAuthorSubject AuthorSubject { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("editedData")]
		public System.Collections.Generic.List<TEditedData> EditedData { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("id", DataType="token")]
		public string ID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TEditedData {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("path")]
		public string Path { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PathSpecified => !string.IsNullOrWhiteSpace(Path);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("oldValue")]
		public string OldValue { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OldValueSpecified => !string.IsNullOrWhiteSpace(OldValue);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("newValue")]
		public string NewValue { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NewValueSpecified => !string.IsNullOrWhiteSpace(NewValue);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUVDRecordInheritedParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("docQtty", DataType="integer")]
		public string DocQtty { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocQttySpecified => !string.IsNullOrWhiteSpace(DocQtty);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docFactQtty", DataType="integer")]
		public string DocFactQtty { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocFactQttySpecified => !string.IsNullOrWhiteSpace(DocFactQtty);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docPages", DataType="integer")]
		public string DocPages { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocPagesSpecified => !string.IsNullOrWhiteSpace(DocPages);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docCopyQtty", DataType="integer")]
		public string DocCopyQtty { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocCopyQttySpecified => !string.IsNullOrWhiteSpace(DocCopyQtty);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docCopyPages", DataType="integer")]
		public string DocCopyPages { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocCopyPagesSpecified => !string.IsNullOrWhiteSpace(DocCopyPages);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docText")]
		public string DocText { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocTextSpecified => !string.IsNullOrWhiteSpace(DocText);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("authorName")]
		public string AuthorName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthorNameSpecified => !string.IsNullOrWhiteSpace(AuthorName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dprtName")]
		public string DprtName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DprtNameSpecified => !string.IsNullOrWhiteSpace(DprtName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regPeriodName")]
		public string RegPeriodName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegPeriodNameSpecified => !string.IsNullOrWhiteSpace(RegPeriodName);
      
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("planDate", DataType="date")]
		public System.DateTime? PlanDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PlanDateSpecified => PlanDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("strtDate", DataType="date")]
		public System.DateTime? StrtDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool StrtDateSpecified => StrtDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("petition")]
		public TPetition Petition { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("sourceName")]
		public string SourceName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SourceNameSpecified => !string.IsNullOrWhiteSpace(SourceName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sourceId")]
		public string SourceId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SourceIdSpecified => !string.IsNullOrWhiteSpace(SourceId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deferredPayment")]
		public string DeferredPayment { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeferredPaymentSpecified => !string.IsNullOrWhiteSpace(DeferredPayment);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestInfo")]
		public TRequestInfo RequestInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("docDesc")]
		public string DocDesc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DocDescSpecified => !string.IsNullOrWhiteSpace(DocDesc);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regAmount")]
		public string RegAmount { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegAmountSpecified => !string.IsNullOrWhiteSpace(RegAmount);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("commentary")]
		public string Commentary { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CommentarySpecified => !string.IsNullOrWhiteSpace(Commentary);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("addInfo")]
		public string AddInfo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AddInfoSpecified => !string.IsNullOrWhiteSpace(AddInfo);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("guDecisionDate", DataType="date")]
		public System.DateTime? GuDecisionDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool GuDecisionDateSpecified => GuDecisionDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("guDecisionComment")]
		public string GuDecisionComment { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool GuDecisionCommentSpecified => !string.IsNullOrWhiteSpace(GuDecisionComment);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("waitDeliveryFin")]
		public string WaitDeliveryFin { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool WaitDeliveryFinSpecified => !string.IsNullOrWhiteSpace(WaitDeliveryFin);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("payDate", DataType="date")]
		public System.DateTime? PayDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool PayDateSpecified => PayDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sendingReceiptAddress")]
		public string SendingReceiptAddress { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SendingReceiptAddressSpecified => !string.IsNullOrWhiteSpace(SendingReceiptAddress);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sendingType")]
		public string SendingType { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SendingTypeSpecified => !string.IsNullOrWhiteSpace(SendingType);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sendingAddress")]
		public string SendingAddress { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SendingAddressSpecified => !string.IsNullOrWhiteSpace(SendingAddress);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("organization")]
		public string Organization { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OrganizationSpecified => !string.IsNullOrWhiteSpace(Organization);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sendingAddressStop")]
		public string SendingAddressStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SendingAddressStopSpecified => !string.IsNullOrWhiteSpace(SendingAddressStop);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("organizationStop")]
		public string OrganizationStop { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OrganizationStopSpecified => !string.IsNullOrWhiteSpace(OrganizationStop);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("registered")]
		public string Registered { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegisteredSpecified => !string.IsNullOrWhiteSpace(Registered);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updDate", DataType="date")]
		public System.DateTime? UpdDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdDateSpecified => UpdDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("updExpert")]
		public string UpdExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdExpertSpecified => !string.IsNullOrWhiteSpace(UpdExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("insExpert")]
		public string InsExpert { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool InsExpertSpecified => !string.IsNullOrWhiteSpace(InsExpert);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("additionalRecords")]
		public System.Collections.Generic.List<TKuvdRelatedRecord> AdditionalRecords { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("mainRecords")]
		public System.Collections.Generic.List<TKuvdRelatedRecord> MainRecords { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("refusalReason")]
		public string RefusalReason { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RefusalReasonSpecified => !string.IsNullOrWhiteSpace(RefusalReason);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("refusalReasonDesc")]
		public string RefusalReasonDesc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RefusalReasonDescSpecified => !string.IsNullOrWhiteSpace(RefusalReasonDesc);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestName")]
		public string RequestName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RequestNameSpecified => !string.IsNullOrWhiteSpace(RequestName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("insDate", DataType="date")]
		public System.DateTime? InsDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool InsDateSpecified => InsDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("parameters")]
		public System.Collections.Generic.List<TKuvdRecordParams> Parameters { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ods")]
		public System.Collections.Generic.List<TKuvdRecordOds> Ods { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("rightOld")]
		public string RightOld { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RightOldSpecified => !string.IsNullOrWhiteSpace(RightOld);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("actionName")]
		public string ActionName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ActionNameSpecified => !string.IsNullOrWhiteSpace(ActionName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transferName")]
		public string TransferName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool TransferNameSpecified => !string.IsNullOrWhiteSpace(TransferName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("decisions")]
		public System.Collections.Generic.List<TKUVDRecordResultInfo> Decisions { get; set; }
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TPetition {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("secondSidesDesc")]
		public string SecondSidesDesc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool SecondSidesDescSpecified => !string.IsNullOrWhiteSpace(SecondSidesDesc);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fastDay")]
		public string FastDay { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FastDaySpecified => !string.IsNullOrWhiteSpace(FastDay);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fastReason")]
		public string FastReason { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FastReasonSpecified => !string.IsNullOrWhiteSpace(FastReason);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("delayDay")]
		public string DelayDay { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DelayDaySpecified => !string.IsNullOrWhiteSpace(DelayDay);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("delayReason")]
		public string DelayReason { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DelayReasonSpecified => !string.IsNullOrWhiteSpace(DelayReason);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TRequestInfo {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("clsDate", DataType="date")]
		public System.DateTime? ClsDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ClsDateSpecified => ClsDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestUpd")]
		public string RequestUpd { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RequestUpdSpecified => !string.IsNullOrWhiteSpace(RequestUpd);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestDescr")]
		public string RequestDescr { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RequestDescrSpecified => !string.IsNullOrWhiteSpace(RequestDescr);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("requestDescrDoc")]
		public string RequestDescrDoc { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RequestDescrDocSpecified => !string.IsNullOrWhiteSpace(RequestDescrDoc);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKuvdRelatedRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("bookNmbr")]
		public string BookNmbr { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BookNmbrSpecified => !string.IsNullOrWhiteSpace(BookNmbr);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regnum")]
		public string Regnum { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegnumSpecified => !string.IsNullOrWhiteSpace(Regnum);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("actionName")]
		public string ActionName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ActionNameSpecified => !string.IsNullOrWhiteSpace(ActionName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("egrnId")]
		public string EgrnId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool EgrnIdSpecified => !string.IsNullOrWhiteSpace(EgrnId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bookEgrnId")]
		public string BookEgrnId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BookEgrnIdSpecified => !string.IsNullOrWhiteSpace(BookEgrnId);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKuvdRecordParams {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("id")]
		public string ID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("objectId")]
		public string ObjectId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ObjectIdSpecified => !string.IsNullOrWhiteSpace(ObjectId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("value")]
		public string Value { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ValueSpecified => !string.IsNullOrWhiteSpace(Value);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKuvdRecordOds {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("id")]
		public string ID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("objectId")]
		public string ObjectId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ObjectIdSpecified => !string.IsNullOrWhiteSpace(ObjectId);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("roomName")]
		public string RoomName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RoomNameSpecified => !string.IsNullOrWhiteSpace(RoomName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("roomArea")]
		public string RoomArea { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RoomAreaSpecified => !string.IsNullOrWhiteSpace(RoomArea);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("roomNumber")]
		public string RoomNumber { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RoomNumberSpecified => !string.IsNullOrWhiteSpace(RoomNumber);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("floor")]
		public string Floor { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool FloorSpecified => !string.IsNullOrWhiteSpace(Floor);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("locationDescription")]
		public string LocationDescription { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool LocationDescriptionSpecified => !string.IsNullOrWhiteSpace(LocationDescription);
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TKUARecord))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TKUVDRecord))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TOpenBookRecord))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TCloseBookRecord))]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TBookRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("bookNumber")]
		public string BookNumber { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BookNumberSpecified => !string.IsNullOrWhiteSpace(BookNumber);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number", DataType="integer")]
		public string Number { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("receiveDate")]
		public System.DateTime? ReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReceiveDateSpecified => ReceiveDate != null;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("moscowReceiveDate")]
		public System.DateTime? MoscowReceiveDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool MoscowReceiveDateSpecified => MoscowReceiveDate != null;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("author")]
		public TAuthorSubject Author { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("regRightAuthorityCode")]
		public string RegRightAuthorityCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegRightAuthorityCodeSpecified => !string.IsNullOrWhiteSpace(RegRightAuthorityCode);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("regRightAuthorityName")]
		public string RegRightAuthorityName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RegRightAuthorityNameSpecified => !string.IsNullOrWhiteSpace(RegRightAuthorityName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("notes")]
		public System.Collections.Generic.List<TKUVDNote> Notes { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("_id", DataType="token")]
		public string ID { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUARecord : TBookRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("rightRestrictionDocument")]
		public TKUARecordRightRestrictionDocument RightRestrictionDocument { get; set; }
	
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("rightRestrictionAuthorityName")]
		public string RightRestrictionAuthorityName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RightRestrictionAuthorityNameSpecified => !string.IsNullOrWhiteSpace(RightRestrictionAuthorityName);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rightRestrictionContent")]
		public string RightRestrictionContent { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool RightRestrictionContentSpecified => !string.IsNullOrWhiteSpace(RightRestrictionContent);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("rightRestrictionPerson")]
		public TSubject_v0_1.TStrictPerson RightRestrictionPerson { get; set; }
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TKUARecordRightRestrictionDocument {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("name")]
		public string Name { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("number")]
		public string Number { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("date", DataType="date")]
		public System.DateTime? Date { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DateSpecified => Date != null;
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TOpenBookRecord : TBookRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("openDate", DataType="date")]
		public System.DateTime? OpenDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool OpenDateSpecified => OpenDate != null;
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public class TCloseBookRecord : TBookRecord {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("closeDate", DataType="date")]
		public System.DateTime? CloseDate { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CloseDateSpecified => CloseDate != null;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD")]
	public enum DBookStatus {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("active")]
		Active,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("close")]
		Close,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("archive")]
		Archive,
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD", IncludeInSchema=false)]
	public enum TKUVDRecordResultInfoItemsChoiceType {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("decisionDate")]
		DecisionDate,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("decisionNumber")]
		DecisionNumber,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("kuaNumber")]
		KuaNumber,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("moscowDecisionDate")]
		MoscowDecisionDate,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("moscowNotificationDate")]
		MoscowNotificationDate,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("notificationDate")]
		NotificationDate,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("notificationNumber")]
		NotificationNumber,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("notificationType")]
		NotificationType,
    }
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.18/KUVD", IncludeInSchema=false)]
	public enum TKUVDSomeDocumentItemChoiceType4 {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("document")]
		Document,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("outDocument")]
		OutDocument,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("paymentDocument")]
		PaymentDocument,
		
		/// <remarks/>
		[System.Xml.Serialization.XmlEnumAttribute("requestedDocument")]
		RequestedDocument,
    }
	}
}
