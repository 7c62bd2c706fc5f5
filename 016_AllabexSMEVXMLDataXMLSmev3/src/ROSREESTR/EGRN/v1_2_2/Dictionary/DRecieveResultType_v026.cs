namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Cпособы получения результата предоставления государственной услуги по кадастровому учету и (или) государственной услуги по государственной регистрации прав (КУВД</summary>
	public class DRecieveResultType_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/recieveResultType";

		/// <summary>Cпособы получения результата предоставления государственной услуги по кадастровому учету и (или) государственной услуге по государственной регистрации прав (КУВД)</summary>
		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DRecieveResultType
		{
			///<summary>В орган регистрации прав</summary>
			[System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
			RegRightAuthority,

			///<summary>В МФЦ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("mfc")]
			Mfc,

			///<summary>Курьером</summary>
			[System.Xml.Serialization.XmlEnumAttribute("courier")]
			Courier,

			///<summary>Почтовым отправлением</summary>
			[System.Xml.Serialization.XmlEnumAttribute("postMail")]
			PostMail,

			///<summary>Веб-сервис</summary>
			[System.Xml.Serialization.XmlEnumAttribute("webService")]
			WebService,

			///<summary>По электронной почте</summary>
			[System.Xml.Serialization.XmlEnumAttribute("eMail")]
			EMail,
		}

		/// <summary>Способ получения результата запроса о представлении сведений ЕГРН</summary>
		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DergrnRequestReceiveResultType
		{
			///<summary>В орган регистрации прав</summary>
			[System.Xml.Serialization.XmlEnumAttribute("regRightAuthority")]
			RegRightAuthority,

			///<summary>В МФЦ при приеме в бумажном виде</summary>
			[System.Xml.Serialization.XmlEnumAttribute("mfc")]
			Mfc,

			///<summary>В МФЦ при приеме в электронном виде (в ФГИС ЕГРН)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("mfcElectronically")]
			MfcElectronically,

			///<summary>Почтовым отправлением</summary>
			[System.Xml.Serialization.XmlEnumAttribute("postMail")]
			PostMail,

			///<summary>Веб-сервис</summary>
			[System.Xml.Serialization.XmlEnumAttribute("webService")]
			WebService,

			///<summary>По электронной почте</summary>
			[System.Xml.Serialization.XmlEnumAttribute("eMail")]
			EMail,
		}
	}
}
