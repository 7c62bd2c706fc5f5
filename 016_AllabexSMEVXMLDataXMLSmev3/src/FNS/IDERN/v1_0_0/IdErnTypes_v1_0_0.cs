namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0 {
	/// <summary>
	/// Общие типы запроса ИдЕРН: ФИО, дата документа с неполными частями, документ, удостоверяющий
	/// личность. Отсутствующая часть передается признаком отсутствия (значение "0").
	/// </summary>
	public class IdErnTypes_v1_0_0 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-idern/types/1.0.0";

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ФИОТип {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Фамилия", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ПрФамилия", typeof(ФИОТипПрФамилия))]
			public object Фамилия {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Имя", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ПрИмя", typeof(ФИОТипПрИмя))]
			public object Имя {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Отчество", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ПрОтчество", typeof(ФИОТипПрОтчество))]
			public object Отчество {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		public enum ФИОТипПрФамилия {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		public enum ФИОТипПрИмя {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		public enum ФИОТипПрОтчество {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ДатаДокТип {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Год", DataType = "gYear")]
			public string Год {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Месяц", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ПрМесяц", typeof(ДатаДокТипПрМесяц))]
			public object Месяц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("День", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ПрДень", typeof(ДатаДокТипПрДень))]
			public object День {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		public enum ДатаДокТипПрМесяц {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		public enum ДатаДокТипПрДень {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = IdErnTypes_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class УдЛичнФЛТип {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("КодВидДок")]
			public string КодВидДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("СерНомДок")]
			public string СерНомДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ДатаДок", DataType = "date")]
			public System.DateTime ДатаДок {
				get;
				set;
			}
		}
	}
}
