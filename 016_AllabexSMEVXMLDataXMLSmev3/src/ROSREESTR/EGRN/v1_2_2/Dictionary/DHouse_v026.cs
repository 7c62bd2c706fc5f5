namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Тип номера дома</summary>
	public class DHouse_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/house";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DHouse
        {
			/// <summary>Дом</summary>
			[System.Xml.Serialization.XmlEnumAttribute("д")]
            Дом,

			/// <summary>Корпус</summary>
			[System.Xml.Serialization.XmlEnumAttribute("к")]
            Корпус,

			/// <summary>Строение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("стр")]
            Строение,

			/// <summary>Сооружение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("срж")]
            Сооружение,

			/// <summary>Владение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("влд")]
            Владение,

			/// <summary>Домовладение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("двлд")]
            Домовладение,

			/// <summary>ГСК</summary>
			[System.Xml.Serialization.XmlEnumAttribute("ГСК")]
            ГСК,

			/// <summary>Гараж</summary>
			[System.Xml.Serialization.XmlEnumAttribute("гараж")]
            Гараж,

			/// <summary>Казарма</summary>
			[System.Xml.Serialization.XmlEnumAttribute("казарма")]
            Казарма,

			/// <summary>Участок</summary>
			[System.Xml.Serialization.XmlEnumAttribute("уч-к")]
            Участок,

			/// <summary>Бокс</summary>
			[System.Xml.Serialization.XmlEnumAttribute("бокс")]
            Бокс,

			/// <summary>ВЧ</summary>
			[System.Xml.Serialization.XmlEnumAttribute("в/ч")]
            ВЧ,

			/// <summary>Блок</summary>
			[System.Xml.Serialization.XmlEnumAttribute("блок")]
            Блок,

			/// <summary>Литера</summary>
			[System.Xml.Serialization.XmlEnumAttribute("литера")]
            Литера,
        }
	}
}
