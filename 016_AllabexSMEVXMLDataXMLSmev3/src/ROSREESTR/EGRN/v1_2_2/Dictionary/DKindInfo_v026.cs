namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Тип документа</summary>
	public class DKindInfo_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/kindInfo";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DKindInfo
		{

			/// <summary>Свидетельство о праве собственности</summary>
			[System.Xml.Serialization.XmlEnumAttribute("01")]
			CODE_01,

			/// <summary>Свидетельство о праве пожизненного наследуемого владения</summary>
			[System.Xml.Serialization.XmlEnumAttribute("02")]
			CODE_02,

			/// <summary>Свидетельство о праве постоянного пользования</summary>
			[System.Xml.Serialization.XmlEnumAttribute("03")]
			CODE_03,

			/// <summary>Свидетельство на право пользования землей</summary>
			[System.Xml.Serialization.XmlEnumAttribute("04")]
			CODE_04,

			/// <summary>Свидетельство на право аренды</summary>
			[System.Xml.Serialization.XmlEnumAttribute("05")]
			CODE_05,

			/// <summary>Свидетельство о праве собственности на землю</summary>
			[System.Xml.Serialization.XmlEnumAttribute("06")]
			CODE_06,

			/// <summary>Свидетельство о квартире в кооперативном доме</summary>
			[System.Xml.Serialization.XmlEnumAttribute("07")]
			CODE_07,

			/// <summary>Договор</summary>
			[System.Xml.Serialization.XmlEnumAttribute("08")]
			CODE_08,

			/// <summary>Свидетельство о праве на наследство</summary>
			[System.Xml.Serialization.XmlEnumAttribute("09")]
			CODE_09,

			/// <summary>Решение местного органа власти</summary>
			[System.Xml.Serialization.XmlEnumAttribute("10")]
			CODE_10,

			/// <summary>Государственный акт, удостоверяющий право собственности</summary>
			[System.Xml.Serialization.XmlEnumAttribute("11")]
			CODE_11,

			/// <summary>Свидетельство о праве собственности на дом</summary>
			[System.Xml.Serialization.XmlEnumAttribute("12")]
			CODE_12,

			/// <summary>Удостоверение исполкома местного совета</summary>
			[System.Xml.Serialization.XmlEnumAttribute("13")]
			CODE_13,

			/// <summary>Решение суда</summary>
			[System.Xml.Serialization.XmlEnumAttribute("14")]
			CODE_14,

			/// <summary>Договор о предоставлении государственной поддержки на строительство (приобретение) жилья</summary>
			[System.Xml.Serialization.XmlEnumAttribute("15")]
			CODE_15,

			/// <summary>Договор о предоставлении субсидии учреждению на развитие материально-технической базы объекта культурного наследия</summary>
			[System.Xml.Serialization.XmlEnumAttribute("16")]
			CODE_16,

			/// <summary>Приватизационный чек</summary>
			[System.Xml.Serialization.XmlEnumAttribute("17")]
			CODE_17,

			/// <summary>Постановление о предоставлении бюджетного инвестирования</summary>
			[System.Xml.Serialization.XmlEnumAttribute("18")]
			CODE_18,

			/// <summary>Решение о предоставлении коллекторторов и каналов</summary>
			[System.Xml.Serialization.XmlEnumAttribute("19")]
			CODE_19,

			/// <summary>Разрешение на ввод объекта в эксплуатацию</summary>
			[System.Xml.Serialization.XmlEnumAttribute("20")]
			CODE_20,

			/// <summary>Постановление об отводе земельного участка</summary>
			[System.Xml.Serialization.XmlEnumAttribute("21")]
			CODE_21,

			/// <summary>Сертификат о выделении жилищного пая</summary>
			[System.Xml.Serialization.XmlEnumAttribute("22")]
			CODE_22,

			/// <summary>Жилищный сертификат</summary>
			[System.Xml.Serialization.XmlEnumAttribute("23")]
			CODE_23,

			/// <summary>Сертификат о праве на получение социальной выплаты на приобретение жилого помещения или строительство индивидуального жилого дома</summary>
			[System.Xml.Serialization.XmlEnumAttribute("24")]
			CODE_24,

			/// <summary>Решение общего собрания</summary>
			[System.Xml.Serialization.XmlEnumAttribute("25")]
			CODE_25,

			/// <summary>Постановление администрации</summary>
			[System.Xml.Serialization.XmlEnumAttribute("26")]
			CODE_26,

			/// <summary>Акт о результатах инвентаризации (Не используется)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("27")]
			CODE_27,

			/// <summary>Справка о выдаче основных документов на налоговый учет (Не используется)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("28")]
			CODE_28,

			/// <summary>Кадастровая выписка (Не используется)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("29")]
			CODE_29,

			/// <summary>Акт выноса межевых знаков в натуру (не используется)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("30")]
			CODE_30,

			/// <summary>Акт установления границ земельного участка (Не используется)</summary>
			[System.Xml.Serialization.XmlEnumAttribute("31")]
			CODE_31,

			/// <summary>Договор купли-продажи</summary>
			[System.Xml.Serialization.XmlEnumAttribute("32")]
			CODE_32,

			/// <summary>Договор дарения</summary>
			[System.Xml.Serialization.XmlEnumAttribute("33")]
			CODE_33,

			/// <summary> Договор мены </summary>
			[System.Xml.Serialization.XmlEnumAttribute("34")]
			CODE_34,

			/// <summary> Выписка из похозяйственной книги </summary>
			[System.Xml.Serialization.XmlEnumAttribute("35")]
			CODE_35,

			/// <summary> Технический паспорт (не используется) </summary>
			[System.Xml.Serialization.XmlEnumAttribute("36")]
			CODE_36,

			/// <summary> Удостоверение о ветеранах </summary>
			[System.Xml.Serialization.XmlEnumAttribute("37")]
			CODE_37,

			/// <summary> Удостоверениия, выдаваемые на основании законодательных актов органами МВД (не используется) </summary>
			[System.Xml.Serialization.XmlEnumAttribute("38")]
			CODE_38,

			/// <summary> Письма, в том числе справки бюро технической инвентаризации </summary>
			[System.Xml.Serialization.XmlEnumAttribute("39")]
			CODE_39,

			/// <summary> Свидетельство о смерти (не используется) </summary>
			[System.Xml.Serialization.XmlEnumAttribute("40")]
			CODE_40,

			/// <summary> Замещающий документ (не используется) </summary>
			[System.Xml.Serialization.XmlEnumAttribute("41")]
			CODE_41,

			/// <summary>Иное</summary>
			[System.Xml.Serialization.XmlEnumAttribute("42")]
			CODE_42,
		}
	}
}
