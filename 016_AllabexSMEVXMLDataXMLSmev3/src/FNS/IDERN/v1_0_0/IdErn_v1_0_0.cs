namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.IDERN.v1_0_0 {
	/// <summary>
	/// Ответ ФНС с идентификаторами ЕРН физических лиц: реквизиты ответа, идентификатор запроса и по
	/// каждому документу запроса результат обработки (сведения о ФЛ с ИдЕРН или код обработки).
	/// </summary>
	public partial class IdErn_v1_0_0 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-idern/root/1.0.0";

		/// <summary>
		/// XSD class avalible URL ("Resources/XSD/Smev3/FNS/IDERN/v1_0_0/fns-idern-root.xsd")
		/// </summary>
		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/IDERN/v1_0_0/fns-idern-root.xsd");

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = IdErn_v1_0_0.NAMESPACE, IsNullable = false)]
		public partial class IDERNResponse {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("РезЗапрос")]
			public ОтветРезЗапрос РезЗапрос {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдОтвет")]
			public string ИдОтвет {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ДатаОтвет", DataType = "date")]
			public System.DateTime ДатаОтвет {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public partial class ОтветРезЗапрос {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("КодОбр", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("РезОбраб", typeof(ОтветРезЗапросРезОбраб))]
			public System.Collections.Generic.List<object> РезОбраб {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдСвед")]
			public string ИдСвед {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public partial class ОтветРезЗапросРезОбраб {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
			public ОтветРезЗапросРезОбрабСведФЛ СведФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
			public string ИдДок {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = IdErn_v1_0_0.NAMESPACE)]
		public partial class ОтветРезЗапросРезОбрабСведФЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдЕРН")]
			public string ИдЕРН {
				get;
				set;
			}
		}
	}
}
