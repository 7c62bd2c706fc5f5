namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - типов объекта недвижимости</summary>
	public class DObjectType_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/objectType";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DObjectType
		{

			/// <summary>Земельный участок</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001001000")]
			CODE_002001001000,

			/// <summary>Здание</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001002000")]
			CODE_002001002000,

			/// <summary>Помещение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001003000")]
			CODE_002001003000,

			/// <summary>Объект незавершенного строительства</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001004000")]
			CODE_002001004000,

			/// <summary>Сооружение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001005000")]
			CODE_002001005000,

			/// <summary>Машино-место</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001006000")]
			CODE_002001006000,

			/// <summary>Предприятие как имущественный комплекс</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001008000")]
			CODE_002001008000,

			/// <summary>Единый недвижимый комплекс</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001009000")]
			CODE_002001009000,

			/// <summary>Иное</summary>
			[System.Xml.Serialization.XmlEnumAttribute("002001010000")]
			CODE_002001010000,
		}
	}
}
