using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.EPGU.LkOrderEvent
{
	/// <summary>
	/// Событие заявления в личном кабинете ЕПГУ (версия 3.1.1): текстовое сообщение или смена статуса, контур задается атрибутом env.
	/// </summary>
	public class LkOrderEvent_v3_1_1
	{
		public const string NAMESPACE = "http://epgu.gosuslugi.ru/lk/order/event/3.1.1";

		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/EPGU/LkOrderEvent/v3_1_1/LkOrderEvent_v3_1_1.xsd");

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot("eventServiceRequest", Namespace = NAMESPACE, IsNullable = false)]
		public class EventServiceRequestType : Xml
		{
			[XmlElement("orderId")]
			public long OrderId { get; set; }

			[XmlElement("eventDate")]
			public DateTime EventDate { get; set; }

			[XmlElement("eventComment")]
			public string EventComment { get; set; }

			[XmlElement("eventAuthor")]
			public string EventAuthor { get; set; }

			[XmlElement("event")]
			public EventType Event { get; set; }

			[XmlAttribute("env")]
			public EnvType Env { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[XmlType(Namespace = NAMESPACE)]
		public enum EnvType
		{
			PRODUCTION,

			SUPPORT,
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class EventType
		{
			[XmlElement("orderStatusEvent", typeof(OrderStatusEventType))]
			[XmlElement("textMessageEvent", typeof(TextMessageEventType))]
			public object Item { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class TextMessageEventType
		{
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class OrderStatusEventType
		{
			[XmlElement("statusCode")]
			public StatusCodeType StatusCode { get; set; }

			[XmlElement("cancelAllowed")]
			public bool CancelAllowed { get; set; }

			[XmlElement("sendMessageAllowed")]
			public bool SendMessageAllowed { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class StatusCodeType
		{
			[XmlElement("orgCode", typeof(string))]
			[XmlElement("techCode", typeof(short))]
			public object Item { get; set; }
		}
	}
}
