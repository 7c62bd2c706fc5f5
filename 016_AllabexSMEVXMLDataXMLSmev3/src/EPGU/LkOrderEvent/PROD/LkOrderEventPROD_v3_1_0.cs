using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.EPGU.LkOrderEvent.PROD
{
	/// <summary>
	/// Событие заявления в личном кабинете ЕПГУ (версия 3.1.0, контур PROD): текстовое сообщение или смена статуса.
	/// </summary>
	public class LkOrderEventPROD_v3_1_0
	{
		public const string NAMESPACE = "http://epgu.gosuslugi.ru/lk/order/event/PROD/3.1.0";

		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/EPGU/LkOrderEvent/v3_1_0/LkOrderEventPROD_v3_1_0.xsd");

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		[XmlRoot("eventServiceRequest", Namespace = NAMESPACE, IsNullable = false)]
		public class EventObject : Xml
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
			public EventObjectEvent Event { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class EventObjectEvent
		{
			[XmlElement("orderStatusEvent", typeof(OrderStatusEvent))]
			[XmlElement("textMessageEvent", typeof(TextMessageEvent))]
			public object Item { get; set; }
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class TextMessageEvent
		{
		}

		/// <remarks/>
		[Serializable()]
		[GeneratedCode("System.Xml", "4.8.4084.0")]
		[DesignerCategory("code")]
		[XmlType(Namespace = NAMESPACE)]
		public class OrderStatusEvent
		{
			[XmlElement("statusCode")]
			public OrderStatusEventStatusCode StatusCode { get; set; }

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
		public class OrderStatusEventStatusCode
		{
			[XmlElement("orgCode", typeof(string))]
			[XmlElement("techCode", typeof(long))]
			public object Item { get; set; }
		}
	}
}
