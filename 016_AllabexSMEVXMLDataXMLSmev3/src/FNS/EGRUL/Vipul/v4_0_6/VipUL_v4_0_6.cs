namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRUL.Vipul.v4_0_6 {
	/// <summary>
	/// Ответ ФНС (выписка EGRUL, версия 4.0.6): код обработки или сведения; разбираются
	/// идентификатор документа, код обработки и основные реквизиты сведений.
	/// </summary>
	public partial class VipUL_v4_0_6 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6";

		/// <summary>
		/// XSD class avalible URL ("Resources/XSD/Smev3/FNS/EGRUL/v4_0_6/fns-vipul-tosmv-ru.xsd")
		/// </summary>
		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRUL/v4_0_6/fns-vipul-tosmv-ru.xsd");

		/// <summary>
		/// XSL class avalible URL ("Resources/XSL/Smev3/FNS/EGRUL/v4_0_6/VipUL_v4_0_6.xsl")
		/// </summary>
		public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/EGRUL/v4_0_6/VipUL_v4_0_6.xsl");

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipUL_v4_0_6.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = VipUL_v4_0_6.NAMESPACE, IsNullable = false)]
		public partial class FNSVipULResponse : IEgripEgrul406Response {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("КодОбр", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("СвЮЛ", typeof(СвЮЛ))]
			public System.Collections.Generic.List<object> Items {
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
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipUL_v4_0_6.NAMESPACE)]
		public partial class СвЮЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ОГРН {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаОГРН {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ИНН {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КПП {
				get;
				set;
			}
		}
	}
}
