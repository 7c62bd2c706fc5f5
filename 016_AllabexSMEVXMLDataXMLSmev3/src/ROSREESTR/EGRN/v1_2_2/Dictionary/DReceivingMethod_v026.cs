namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Способ приема КУВД</summary>
	public class DReceivingMethod_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/receivingMethod";

		/// <summary>Справочник - способ приема КУВД</summary>
		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DReceivingMethod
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

			/// <summary>eлектронный документ, размещенный на ЕПГУ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("electronically")]
			Electronically,
		}

		/// <summary>Справочник - способ приема запроса о представлении сведений ЕГРН</summary>
		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DegrnRequestReceivingMethod
		{

			/// <summary>В орган регистрации прав</summary>
			[System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
			RegRightAuthority,

			/// <summary>В МФЦ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("mfc")]
			Mfc,

			/// <summary>почтовым отправлением</summary>
			[System.Xml.Serialization.XmlEnumAttribute("postalDelivery")]
			PostalDelivery,

			/// <summary>eлектронный документ, размещенный на ЕПГУ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("electronically")]
			Electronically,
		}
	}
}
