namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_5 {
	/// <summary>
	/// Ответ ФНС (выписка EGRIP, версия 4.0.5): код обработки или сведения; разбираются
	/// идентификатор документа, код обработки и основные реквизиты сведений.
	/// </summary>
	public class VipIP_v4_0_5 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.5";

		/// <summary>
		/// XSD class avalible URL ("Resources/XSD/Smev3/FNS/EGRIP/v4_0_5/fns-vipip-tosmv-ru.xsd")
		/// </summary>
		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRIP/v4_0_5/fns-vipip-tosmv-ru.xsd");

		/// <summary>
		/// XSL class avalible URL ("Resources/XSL/Smev3/FNS/EGRIP/v4_0_5/VipIP_v4_0_5.xsl")
		/// </summary>
		public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/EGRIP/v4_0_5/VipIP_v4_0_5.xsl");

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_5.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = VipIP_v4_0_5.NAMESPACE, IsNullable = false)]
		public partial class FNSVipIPResponse : IEgripEgrul406Response {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("КодОбр", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("СвИП", typeof(СвИП))]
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
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_5.NAMESPACE)]
		public partial class СвИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ОГРНИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаОГРНИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ИННФЛ {
				get;
				set;
			}
		}
	}
}
