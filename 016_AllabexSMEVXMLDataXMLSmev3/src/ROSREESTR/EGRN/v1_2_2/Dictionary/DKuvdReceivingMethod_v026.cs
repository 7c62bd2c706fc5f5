namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>способ приема КУВД</summary>
	public class DKuvdReceivingMethod_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/kuvdReceivingMethod";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DKuvdReceivingMethod
		{

			/// <summary>В орган регистрации прав</summary>
			[System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
			RegRightAuthority,

			/// <summary>В МФЦ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("mfc")]
			Mfc,

			/// <summary>получен с помощью внешнего сервиса</summary>
			[System.Xml.Serialization.XmlEnumAttribute("extReceipt")]
			ExtReceipt,

			/// <summary>почтовым отправлением</summary>
			[System.Xml.Serialization.XmlEnumAttribute("postalDelivery")]
			PostalDelivery,

			/// <summary>на выездном обслуживании</summary>
			[System.Xml.Serialization.XmlEnumAttribute("OfSite")]
			OfSite,

			/// <summary>через ЕПГУ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("EPGU")]
			EPGU,

			/// <summary>через СМЭВ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("SMEV")]
			SMEV,

			/// <summary>через веб-сервис</summary>
			[System.Xml.Serialization.XmlEnumAttribute("service")]
			Service,
		}
	}
}
