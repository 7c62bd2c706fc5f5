namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Тип межведомственного объекта</summary>
	public class DInterdepObjectType_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/interdepobjecttype";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DInterdepObjectType
		{

			/// <summary>Постоянное (бессрочное) пользование</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001002000")]
			CODE_002001002000,

			/// <summary>Этаж</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001003000")]
			CODE_002001003000,

			/// <summary>МестоВнутриЗдания</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001004000")]
			CODE_002001004000,
		}
	}
}
