namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - регионы Российской Федерации</summary>
	public class DRegionsRF_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/regionrf";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum dRegionsRF
		{
			/// <summary>
			/// Республика Адыгея (Адыгея)
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("01")]
			CODE_01,
			/// <summary>
			/// Республика Башкортостан
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("02")]
			CODE_02,
			/// <summary>
			/// Республика Бурятия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("03")]
			CODE_03,
			/// <summary>
			/// Республика Алтай
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("04")]
			CODE_04,
			/// <summary>
			/// Республика Дагестан
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("05")]
			CODE_05,
			/// <summary>
			/// Республика Ингушетия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("06")]
			CODE_06,
			/// <summary>
			/// Кабардино-Балкарская Республика
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("07")]
			CODE_07,
			/// <summary>
			/// Республика Калмыкия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("08")]
			CODE_08,
			/// <summary>
			/// Карачаево-Черкесская Республика
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("09")]
			CODE_09,
			/// <summary>
			/// Республика Карелия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("10")]
			CODE_10,
			/// <summary>
			/// Республика Коми
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("11")]
			CODE_11,
			/// <summary>
			/// Республика Марий Эл
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("12")]
			CODE_12,
			/// <summary>
			/// Республика Мордовия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("13")]
			CODE_13,
			/// <summary>
			/// Республика Саха (Якутия)
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("14")]
			CODE_14,
			/// <summary>
			/// Республика Северная Осетия — Алания
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("15")]
			CODE_15,
			/// <summary>
			/// Республика Татарстан (Татарстан)
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("16")]
			CODE_16,
			/// <summary>
			/// Республика Тыва
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("17")]
			CODE_17,
			/// <summary>
			/// Удмуртская Республика
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("18")]
			CODE_18,
			/// <summary>
			/// Республика Хакасия
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("19")]
			CODE_19,
			/// <summary>
			/// Чеченская Республика
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("20")]
			CODE_20,
			/// <summary>
			/// Чувашская Республика — Чаваш Республики
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("21")]
			CODE_21,
			/// <summary>
			/// Алтайский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("22")]
			CODE_22,
			/// <summary>
			/// Краснодарский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("23")]
			CODE_23,
			/// <summary>
			/// Красноярский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("24")]
			CODE_24,
			/// <summary>
			/// Приморский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("25")]
			CODE_25,
			/// <summary>
			/// Ставропольский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("26")]
			CODE_26,
			/// <summary>
			/// Хабаровский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("27")]
			CODE_27,
			/// <summary>
			/// Амурская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("28")]
			CODE_28,
			/// <summary>
			/// Архангельская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("29")]
			CODE_29,
			/// <summary>
			/// Астраханская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("30")]
			CODE_30,
			/// <summary>
			/// Белгородская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("31")]
			CODE_31,
			/// <summary>
			/// Брянская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("32")]
			CODE_32,
			/// <summary>
			/// Владимирская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("33")]
			CODE_33,
			/// <summary>
			/// Волгоградская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("34")]
			CODE_34,
			/// <summary>
			/// Вологодская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("35")]
			CODE_35,
			/// <summary>
			/// Воронежская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("36")]
			CODE_36,
			/// <summary>
			/// Ивановская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("37")]
			CODE_37,
			/// <summary>
			/// Иркутская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("38")]
			CODE_38,
			/// <summary>
			/// Калининградская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("39")]
			CODE_39,
			/// <summary>
			/// Калужская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("40")]
			CODE_40,
			/// <summary>
			/// Камчатский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("41")]
			CODE_41,
			/// <summary>
			/// Кемеровская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("42")]
			CODE_42,
			/// <summary>
			/// Кировская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("43")]
			CODE_43,
			/// <summary>
			/// Костромская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("44")]
			CODE_44,
			/// <summary>
			/// Курганская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("45")]
			CODE_45,
			/// <summary>
			/// Курская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("46")]
			CODE_46,
			/// <summary>
			/// Ленинградская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("47")]
			CODE_47,
			/// <summary>
			/// Липецкая область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("48")]
			CODE_48,
			/// <summary>
			/// Магаданская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("49")]
			CODE_49,
			/// <summary>
			/// Московская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("50")]
			CODE_50,
			/// <summary>
			/// Мурманская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("51")]
			CODE_51,
			/// <summary>
			/// Нижегородская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("52")]
			CODE_52,
			/// <summary>
			/// Новгородская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("53")]
			CODE_53,
			/// <summary>
			/// Новосибирская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("54")]
			CODE_54,
			/// <summary>
			/// Омская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("55")]
			CODE_55,
			/// <summary>
			/// Оренбургская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("56")]
			CODE_56,
			/// <summary>
			/// Орловская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("57")]
			CODE_57,
			/// <summary>
			/// Пензенская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("58")]
			CODE_58,
			/// <summary>
			/// Пермский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("59")]
			CODE_59,
			/// <summary>
			/// Псковская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("60")]
			CODE_60,
			/// <summary>
			/// Ростовская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("61")]
			CODE_61,
			/// <summary>
			/// Рязанская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("62")]
			CODE_62,
			/// <summary>
			/// Самарская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("63")]
			CODE_63,
			/// <summary>
			/// Саратовская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("64")]
			CODE_64,
			/// <summary>
			/// Сахалинская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("65")]
			CODE_65,
			/// <summary>
			/// Свердловская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("66")]
			CODE_66,
			/// <summary>
			/// Смоленская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("67")]
			CODE_67,
			/// <summary>
			/// Тамбовская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("68")]
			CODE_68,
			/// <summary>
			/// Тверская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("69")]
			CODE_69,
			/// <summary>
			/// Томская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("70")]
			CODE_70,
			/// <summary>
			/// Тульская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("71")]
			CODE_71,
			/// <summary>
			/// Тюменская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("72")]
			CODE_72,
			/// <summary>
			/// Ульяновская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("73")]
			CODE_73,
			/// <summary>
			/// Челябинская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("74")]
			CODE_74,
			/// <summary>
			/// Забайкальский край
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("75")]
			CODE_75,
			/// <summary>
			/// Ярославская область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("76")]
			CODE_76,
			/// <summary>
			/// город федерального значения Москва
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("77")]
			CODE_77,
			/// <summary>
			/// город федерального значения Санкт-Петербург
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("78")]
			CODE_78,
			/// <summary>
			/// Еврейская автономная область
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("79")]
			CODE_79,
			/// <summary>
			/// Ненецкий автономный округ
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("83")]
			CODE_83,
			/// <summary>
			/// Ханты-Мансийский автономный округ - Югра
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("86")]
			CODE_86,
			/// <summary>
			/// Чукотский автономный округ
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("87")]
			CODE_87,
			/// <summary>
			/// Ямало-Ненецкий автономный округ
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("89")]
			CODE_89,
			/// <summary>
			/// Республика Крым
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("91")]
			CODE_91,
			/// <summary>
			/// город федерального значения Севастополь
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("92")]
			CODE_92,
			/// <summary>
			/// город федерального значения Байконур
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("98")]
			CODE_98,
			/// <summary>
			/// город Байконур
			/// </summary>
			[System.Xml.Serialization.XmlEnumAttribute("99")]
			CODE_99,
		}
	}
}
