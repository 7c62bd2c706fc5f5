namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0 {
	/// <summary>
	/// Запрос в ФНС идентификаторов ЕРН физических лиц: реквизиты запроса и по каждому документу
	/// сведения о ФЛ (ФИО, пол, даты рождения и смерти) и один из его идентификаторов.
	/// </summary>
	public partial class IdErn_v1_0_0 {
		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = IdErn_v1_0_0.NAMESPACE, IsNullable = false)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class IDERNRequest : Allabex.SMEV.XML.XML.Xml {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Документ")]
			public System.Collections.Generic.List<ЗапросДокумент> Документ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдСвед")]
			public string ИдСвед {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ДатаСвед", DataType = "date")]
			public System.DateTime ДатаСвед {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("КолДок")]
			public string КолДок {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ЗапросДокумент {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
			public ЗапросДокументСведФЛ СведФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИдФЛ", typeof(ЗапросДокументИдФЛ))]
			[System.Xml.Serialization.XmlElementAttribute("УдЛичнФЛ", typeof(IdErnTypes_v1_0_0.УдЛичнФЛТип))]
			[System.Xml.Serialization.XmlElementAttribute("СведПатентРР", typeof(ЗапросДокументСведПатентРР))]
			public object ИдФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
			public string ИдДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ПричДок")]
			public ЗапросДокументПричДок ПричДок {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументПричДок {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			Item2
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ЗапросДокументСведФЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ФИО")]
			public IdErnTypes_v1_0_0.ФИОТип ФИО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("Пол", typeof(ЗапросДокументСведФЛПол))]
			[System.Xml.Serialization.XmlElementAttribute("ПрПол", typeof(ЗапросДокументСведФЛПрПол))]
			public object Пол {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ДатаРожд", typeof(System.DateTime), DataType = "date")]
			[System.Xml.Serialization.XmlElementAttribute("ДатаРождНеполн", typeof(IdErnTypes_v1_0_0.ДатаДокТип))]
			[System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ЗапросДокументСведФЛПрДатаРожд))]
			public object ДатаРожд {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ДатаСмерт", typeof(System.DateTime), DataType = "date")]
			[System.Xml.Serialization.XmlElementAttribute("ДатаСмертНеполн", typeof(IdErnTypes_v1_0_0.ДатаДокТип))]
			[System.Xml.Serialization.XmlElementAttribute("ПрДатаСмерт", typeof(ЗапросДокументСведФЛПрДатаСмерт))]
			public object ДатаСмерт {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументСведФЛПол {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("1")]
			Item1,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			Item2
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументСведФЛПрПол {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументСведФЛПрДатаРожд {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументСведФЛПрДатаСмерт {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("0")]
			Item0
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ЗапросДокументИдФЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СНИЛС")]
			public string СНИЛС {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИННФЛ")]
			public string ИННФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИдЕСИА")]
			public string ИдЕСИА {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("НомЗапРожд")]
			public string НомЗапРожд {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ДатаАктЗап", DataType = "date")]
			public System.DateTime ДатаАктЗап {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		public partial class ЗапросДокументСведПатентРР {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ТипДок")]
			public ЗапросДокументСведПатентРРТипДок ТипДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("СерДок")]
			public string СерДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("НомДок")]
			public string НомДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ДатаВыд", DataType = "date")]
			public System.DateTime ДатаВыд {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public enum ЗапросДокументСведПатентРРТипДок {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("1")]
			Item1,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			Item2
		}
	}
}
