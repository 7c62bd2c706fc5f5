using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus.ElkStatus;

namespace Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus
{
	public class ElkStatus_v1_0_2
	{
		public const string NAMESPACE = "http://epgu.gosuslugi.ru/elk/status/1.0.2";

		/// <summary> Продуктивный контур. </summary>
		public const string ENV_EPGU = "EPGU";
		/// <summary> Тестовый контур. </summary>
		public const string ENV_SVCDEV = "SVCDEV";

		public static readonly string XSD = AssemblyResources.GetResourceUri(
			"Resources/XSD/Smev3/EPGU/ElkStatus/v1_0_2/ElkStatus_v1_0_2.xsd");

		#region Запросы

		#region Корень пространства имен

		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot("ElkOrderRequest", Namespace = NAMESPACE, IsNullable = false)]
		public class ElkOrderRequestType : Xml
		{
			public ElkOrderRequestType()
			{
				Namespaces.Add("epgu", NAMESPACE);
			}

			[XmlElement("CreateOrdersRequest", typeof(CreateOrdersRequestType))]
			[XmlElement("UpdateOrdersRequest", typeof(UpdateOrdersRequestType))]
			public object Request { get; set; }

			[XmlAttribute("env")]
			public string Env { get; set; }
		}

		#endregion

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class CreateOrdersRequestType
		{
			[XmlArray("orders")]
			[XmlArrayItem("order", IsNullable = false)]
			public List<CreateOrderType> Orders { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class CreateOrderType
		{
			[XmlElement("orgId", typeof(string), DataType = "normalizedString")]
			[XmlElement("organization", typeof(orgType))]
			[XmlElement("user", typeof(userType))]
			public object Item { get; set; }

			/// <remarks/>
			[XmlElement("senderKpp")]
			public string SenderKpp { get; set; }
			[XmlIgnore]
			public bool SenderKppSpecified => !string.IsNullOrWhiteSpace(SenderKpp);

			/// <remarks/>
			[XmlElement("senderInn")]
			public string SenderInn { get; set; }
			[XmlIgnore]
			public bool SenderInnSpecified => !string.IsNullOrWhiteSpace(SenderInn);

			/// <remarks/>
			[XmlElement("serviceTargetCode", DataType = "normalizedString")]
			public string ServiceTargetCode { get; set; }
			[XmlIgnore]
			public bool ServiceTargetCodeSpecified => !string.IsNullOrWhiteSpace(ServiceTargetCode);

			/// <remarks/>
			[XmlElement("userSelectedRegion")]
			public string UserSelectedRegion { get; set; }
			[XmlIgnore]
			public bool UserSelectedRegionSpecified => !string.IsNullOrWhiteSpace(UserSelectedRegion);

			/// <remarks/>
			[XmlElement("orderNumber", DataType = "normalizedString")]
			public string OrderNumber { get; set; }
			[XmlIgnore]
			public bool OrderNumberSpecified => !string.IsNullOrWhiteSpace(OrderNumber);

			/// <remarks/>
			[XmlElement("requestDate")]
			public DateTime? RequestDate { get; set; }
			[XmlIgnore]
			public bool RequestDateSpecified => RequestDate.HasValue;

			/// <remarks/>
			[XmlElement("OfficeInfo")]
			public OfficeInfoType OfficeInfo { get; set; }

			/// <remarks/>
			[XmlArray("statusHistoryList")]
			[XmlArrayItem("statusHistory", IsNullable = false)]
			public List<statusHistoryType> StatusHistoryList { get; set; }
		}
		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class orgType
		{
			[XmlElement("ogrn_inn_IP", typeof(ogrn_inn_IPType))]
			[XmlElement("ogrn_inn_UL", typeof(ogrn_inn_kpp_ULType))]
			public object Item { get; set; }
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class ogrn_inn_IPType
		{
			/// <remarks/>
			[XmlElement("ogrn")]
			public string Ogrn { get; set; }
			[XmlIgnore]
			public bool OgrnSpecified => !string.IsNullOrWhiteSpace(Ogrn);

			/// <remarks/>
			[XmlElement("inn")]
			public string Inn { get; set; }
			[XmlIgnore]
			public bool InnSpecified => !string.IsNullOrWhiteSpace(Inn);

			/// <remarks/>
			[XmlElement("lastName")]
			public string LastName { get; set; }
			[XmlIgnore]
			public bool LastNameSpecified => !string.IsNullOrWhiteSpace(LastName);

			/// <remarks/>
			[XmlElement("firstName")]
			public string FirstName { get; set; }
			[XmlIgnore]
			public bool FirstNameSpecified => !string.IsNullOrWhiteSpace(FirstName);

			/// <remarks/>
			[XmlElement("middleName")]
			public string MiddleName { get; set; }
			[XmlIgnore]
			public bool MiddleNameSpecified => !string.IsNullOrWhiteSpace(MiddleName);
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class UpdateOrderType
		{
			[XmlElement("elkOrderNumber", typeof(long))]
			[XmlElement("orderNumber", typeof(string), DataType = "normalizedString")]
			public object Item { get; set; }

			/// <remarks/>
			[XmlElement("senderKpp")]
			public string SenderKpp { get; set; }

			/// <remarks/>
			[XmlElement("senderInn")]
			public string SenderInn { get; set; }

			/// <remarks/>
			[XmlArray("statusHistoryList")]
			[XmlArrayItem("statusHistory", IsNullable = false)]
			public List<statusHistoryType> StatusHistoryList { get; set; }
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class statusHistoryType
		{
			/// <remarks/>
			[XmlElement("status")]
			public short Status { get; set; }

			/// <remarks/>
			[XmlElement("IsInformed")]
			public bool IsInformed { get; set; }

			/// <remarks/>
			[XmlElement("statusDate")]
			public DateTime StatusDate { get; set; }

			/// <remarks/>
			[XmlElement("MessageType")]
			public string MessageType { get; set; }
			[XmlIgnore]
			public bool MessageTypeSpecified => !string.IsNullOrWhiteSpace(MessageType);

			/// <remarks/>
			[XmlElement("Param")]
			public List<ParamsType> Param { get; set; }

			/// <remarks/>
			[XmlArray("attachments")]
			[XmlArrayItem("attachment", IsNullable = false)]
			public List<attachmentType> Attachments { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class ParamsType
		{
			/// <remarks/>
			[XmlElement("Name")]
			public string Name { get; set; }

			/// <remarks/>
			[XmlElement("Value")]
			public string Value { get; set; }
		}

		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
		public enum AttachmentUuidType
		{
			/// <remarks/>
			[XmlEnum("FSuuid")]
			FSuuid,

			/// <remarks/>
			[XmlEnum("datamartUuid")]
			DatamartUuid,
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class attachmentType
		{
			[XmlElement("FSuuid", typeof(string))]
			[XmlElement("datamartUuid", typeof(string))]
			[XmlChoiceIdentifier(nameof(UuidType))]
			public string Uuid { get; set; }

			[XmlIgnore]
			public AttachmentUuidType UuidType { get; set; }

			/// <remarks/>
			[XmlElement("docTypeId")]
			public string DocTypeId { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class UpdateOrdersRequestType
		{
			[XmlArray("orders")]
			[XmlArrayItem("order", IsNullable = false)]
			public List<UpdateOrderType> Orders { get; set; }
		}

		#endregion

		#region Ответы

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot("ElkOrderResponse", Namespace = NAMESPACE, IsNullable = false)]
		public class ElkOrderResponseType
		{
			[XmlElement("CreateOrdersResponse", typeof(CreateOrdersResponseType))]
			[XmlElement("UpdateOrdersResponse", typeof(UpdateOrdersResponseType))]
			public object Response { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class CreateOrdersResponseType : IOrdersResponseType
		{
			[XmlElement("code")]
			public short Code { get; set; }

			/// <remarks/>
			[XmlElement("message")]
			public string Message { get; set; }

			/// <remarks/>
			[XmlArray("orders")]
			[XmlArrayItem("order", IsNullable = false)]
			public List<CreateOrdersResponseOrderType> Orders { get; set; }

			[XmlIgnore]
			public List<IOrdersResponseOrderType> OrdersList => Orders?.Cast<IOrdersResponseOrderType>().ToList();
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class CreateOrdersResponseOrderType : IOrdersResponseOrderType
		{
			/// <remarks/>
			[XmlElement("elkOrderNumber")]
			public long ElkOrderNumber { get; set; }

			/// <remarks/>
			[XmlElement("orderNumber", DataType = "normalizedString")]
			public string OrderNumber { get; set; }

			/// <remarks/>
			[XmlElement("status")]
			public short Status { get; set; }

			/// <remarks/>
			[XmlElement("message")]
			public string Message { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class UpdateOrdersResponseType : IOrdersResponseType
		{
			[XmlElement("code")]
			public short Code { get; set; }

			/// <remarks/>
			[XmlElement("message")]
			public string Message { get; set; }

			/// <remarks/>
			[XmlArray("orders")]
			[XmlArrayItem("order", IsNullable = false)]
			public List<UpdateOrdersResponseOrderType> Orders { get; set; }

			[XmlIgnore]
			public List<IOrdersResponseOrderType> OrdersList => Orders?.Cast<IOrdersResponseOrderType>().ToList();
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class UpdateOrdersResponseOrderType : IOrdersResponseOrderType
		{
			/// <remarks/>
			[XmlElement("elkOrderNumber")]
			public long ElkOrderNumber { get; set; }

			/// <remarks/>
			[XmlElement("orderNumber", DataType = "normalizedString")]
			public string OrderNumber { get; set; }

			/// <remarks/>
			[XmlElement("status")]
			public short Status { get; set; }

			/// <remarks/>
			[XmlElement("message")]
			public string Message { get; set; }
		}

		#endregion

		#region Типы ответа

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class attachmentsType
		{
			[XmlElement("attachment")]
			public List<attachmentType> Attachment { get; set; }
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class statusHistoryListType
		{
			[XmlElement("statusHistory")]
			public List<statusHistoryType> StatusHistory { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class CreateOrdersType
		{
			[XmlElement("order")]
			public List<CreateOrderType> Order { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class UpdateOrdersType
		{
			[XmlElement("order")]
			public List<UpdateOrderType> Order { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class OfficeInfoType
		{
			/// <remarks/>
			[XmlElement("OfficeName")]
			public string OfficeName { get; set; }
			[XmlIgnore]
			public bool OfficeNameSpecified => !string.IsNullOrWhiteSpace(OfficeName);

			/// <remarks/>
			[XmlElement("OfficeAdress")]
			public string OfficeAdress { get; set; }
			[XmlIgnore]
			public bool OfficeAdressSpecified => !string.IsNullOrWhiteSpace(OfficeAdress);

			/// <remarks/>
			[XmlElement("OfficeFrguCode")]
			public string OfficeFrguCode { get; set; }
			[XmlIgnore]
			public bool OfficeFrguCodeSpecified => !string.IsNullOrWhiteSpace(OfficeFrguCode);

			/// <remarks/>
			[XmlElement("ApplicationAcceptance")]
			public short ApplicationAcceptance { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class inn_kpp_ULType
		{
			/// <remarks/>
			[XmlElement("inn")]
			public string Inn { get; set; }
			[XmlIgnore]
			public bool InnSpecified => !string.IsNullOrWhiteSpace(Inn);

			/// <remarks/>
			[XmlElement("kpp")]
			public string Kpp { get; set; }
			[XmlIgnore]
			public bool KppSpecified => !string.IsNullOrWhiteSpace(Kpp);
		}

		/// <remarks/>
		// ReSharper disable once InconsistentNaming
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class ogrn_inn_kpp_ULType
		{
			/// <remarks/>
			[XmlElement("inn_kpp", typeof(inn_kpp_ULType))]
			[XmlElement("ogrn", typeof(string))]
			public object Item { get; set; }

			/// <remarks/>
			[XmlElement("UlTitle")]
			public string UlTitle { get; set; }
			[XmlIgnore]
			public bool UlTitleSpecified => !string.IsNullOrWhiteSpace(UlTitle);
		}

		
		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class userTypeDocInn : IUserTypeDoc
		{
			/// <remarks/>
			[XmlElement("INN")]
			public string INN { get; set; }
			[XmlIgnore]
			public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);

			/// <remarks/>
			[XmlElement("lastName")]
			public string LastName { get; set; }
			[XmlIgnore]
			public bool LastNameSpecified => !string.IsNullOrWhiteSpace(LastName);

			/// <remarks/>
			[XmlElement("firstName")]
			public string FirstName { get; set; }
			[XmlIgnore]
			public bool FirstNameSpecified => !string.IsNullOrWhiteSpace(FirstName);

			/// <remarks/>
			[XmlElement("middleName")]
			public string MiddleName { get; set; }
			[XmlIgnore]
			public bool MiddleNameSpecified => !string.IsNullOrWhiteSpace(MiddleName);

			/// <remarks/>
			[XmlElement("citizenship")]
			public short Citizenship { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class userTypeDocSnilsBirthDate
		{
			/// <remarks/>
			[XmlElement("citizenship")]
			public short Citizenship { get; set; }

			/// <remarks/>
			[XmlElement("snils")]
			public string Snils { get; set; }
			[XmlIgnore]
			public bool SnilsSpecified => !string.IsNullOrWhiteSpace(Snils);

			/// <remarks/>
			[XmlElement("birthDate", DataType = "date")]
			public DateTime? BirthDate { get; set; }
			[XmlIgnore]
			public bool BirthDateSpecified => BirthDate.HasValue;
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class userTypeDocSnils : IUserTypeDoc
		{
			/// <remarks/>
			[XmlElement("snils")]
			public string Snils { get; set; }
			[XmlIgnore]
			public bool SnilsSpecified => !string.IsNullOrWhiteSpace(Snils);

			/// <remarks/>
			[XmlElement("lastName")]
			public string LastName { get; set; }
			[XmlIgnore]
			public bool LastNameSpecified => !string.IsNullOrWhiteSpace(LastName);

			/// <remarks/>
			[XmlElement("firstName")]
			public string FirstName { get; set; }
			[XmlIgnore]
			public bool FirstNameSpecified => !string.IsNullOrWhiteSpace(FirstName);

			/// <remarks/>
			[XmlElement("middleName")]
			public string MiddleName { get; set; }
			[XmlIgnore]
			public bool MiddleNameSpecified => !string.IsNullOrWhiteSpace(MiddleName);

			/// <remarks/>
			[XmlElement("citizenship")]
			public short Citizenship { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class userTypePersonalDoc : IUserTypeDoc
		{
			/// <remarks/>
			[XmlElement("PersonalDocType")]
			public short PersonalDocType { get; set; }

			/// <remarks/>
			[XmlElement("series")]
			public string Series { get; set; }
			[XmlIgnore]
			public bool SeriesSpecified => !string.IsNullOrWhiteSpace(Series);

			/// <remarks/>
			[XmlElement("number")]
			public string Number { get; set; }
			[XmlIgnore]
			public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

			/// <remarks/>
			[XmlElement("lastName")]
			public string LastName { get; set; }
			[XmlIgnore]
			public bool LastNameSpecified => !string.IsNullOrWhiteSpace(LastName);

			/// <remarks/>
			[XmlElement("firstName")]
			public string FirstName { get; set; }
			[XmlIgnore]
			public bool FirstNameSpecified => !string.IsNullOrWhiteSpace(FirstName);

			/// <remarks/>
			[XmlElement("middleName")]
			public string MiddleName { get; set; }
			[XmlIgnore]
			public bool MiddleNameSpecified => !string.IsNullOrWhiteSpace(MiddleName);

			/// <remarks/>
			[XmlElement("citizenship")]
			public short Citizenship { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class userType
		{
			[XmlElement("ErnId", typeof(string))]
			[XmlElement("EsiaId", typeof(string))]
			[XmlElement("userDocInn", typeof(userTypeDocInn))]
			[XmlElement("userDocSnils", typeof(userTypeDocSnils))]
			[XmlElement("userDocSnilsBirthDate", typeof(userTypeDocSnilsBirthDate))]
			[XmlElement("userPersonalDoc", typeof(userTypePersonalDoc))]
			[XmlChoiceIdentifier(nameof(ItemType))]
			public object Item { get; set; }

			[XmlIgnore]
			public userTypeItemType ItemType { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
		public enum userTypeItemType
		{
			[XmlEnum("ErnId")]
			ErnId,

			[XmlEnum("EsiaId")]
			EsiaId,

			[XmlEnum("userDocInn")]
			UserDocInn,

			[XmlEnum("userDocSnils")]
			UserDocSnils,

			[XmlEnum("userDocSnilsBirthDate")]
			UserDocSnilsBirthDate,

			[XmlEnum("userPersonalDoc")]
			UserPersonalDoc,
		}

		#endregion

		#region Заголовки

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class CreateOrdersResponseOrdersType
		{
			/// <remarks/>
			[XmlElement("order")]
			public List<CreateOrdersResponseOrderType> Order { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
		public class UpdateOrdersResponseOrdersType
		{
			/// <remarks/>
			[XmlElement("order")]
			public List<UpdateOrdersResponseOrderType> Order { get; set; }
		}

		#endregion
	}
}
