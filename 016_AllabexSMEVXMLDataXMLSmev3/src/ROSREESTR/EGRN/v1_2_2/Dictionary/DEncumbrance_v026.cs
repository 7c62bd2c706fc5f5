namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - типа ограничения прав на недвижимость (обременения)</summary>
	public class DEncumbrance_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/encumbrance";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DEncumbrance
		{

			/// <summary>Арест</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022001001000")]
			CODE_022001001000,

			/// <summary>Запрещение регистрационных действий</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022001002000")]
			CODE_022001002000,

			/// <summary>Судебный спор</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022002000000")]
			CODE_022002000000,

			/// <summary>Доверительное управление</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022003000000")]
			CODE_022003000000,

			/// <summary>Аренда</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022004000000")]
			CODE_022004000000,

			/// <summary>Найм жилого помещения</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022005000000")]
			CODE_022005000000,

			/// <summary>Безвозмездное пользование</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022006000000")]
			CODE_022006000000,

			/// <summary>Беспроцентный заем</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022007000000")]
			CODE_022007000000,

			/// <summary>Ипотека</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022008000000")]
			CODE_022008000000,

			/// <summary>Общая долевая собственность</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022009000000")]
			CODE_022009000000,

			/// <summary>Общая совместная собственность</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022010000000")]
			CODE_022010000000,

			/// <summary>Исполнительский иммунитет</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022011000000")]
			CODE_022011000000,

			/// <summary>Предварительный договор об ипотеке</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022012000000")]
			CODE_022012000000,

			/// <summary>Решение об изъятии земельного участка и (или) расположенных на нем объектов недвижимости для государственных (муниципальных) нужд</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022013000000")]
			CODE_022013000000,

			/// <summary>Государственный контракт</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022014000000")]
			CODE_022014000000,

			/// <summary>Хозяйственное ведение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022015000000")]
			CODE_022015000000,

			/// <summary>Оперативное управление</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022016000000")]
			CODE_022016000000,

			/// <summary>Объект культурного наследия</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022017000000")]
			CODE_022017000000,

			/// <summary>Резервный счет</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022018000000")]
			CODE_022018000000,

			/// <summary>Иное</summary>
			[System.Xml.Serialization.XmlEnumAttribute("022099000000")]
			CODE_022099000000,
		}
	}
}
