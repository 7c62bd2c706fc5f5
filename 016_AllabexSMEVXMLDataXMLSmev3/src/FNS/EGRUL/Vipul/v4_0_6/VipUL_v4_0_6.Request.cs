/*
 * Builds the XML for a request for a legal-entity extract through XmlSerializer attributes. The
 * root FNSVipULRequest carries the document id and case number as attributes and one ЗапросЮЛ
 * child. That child holds a single identifier string, and the ItemElementName enum chooses whether
 * it is written as ИННЮЛ or ОГРН. The constructor adds the "ul" prefix for this schema's namespace
 * to the base class's Namespaces.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRUL.Vipul.v4_0_6 {
	/// <summary>
	/// Запрос выписки из ЕГРЮЛ (ФНС, 4.0.6): юридическое лицо по ОГРН или ИНН.
	/// </summary>
	public partial class VipUL_v4_0_6 {
		/// <remarks/>
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipUL_v4_0_6.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = VipUL_v4_0_6.NAMESPACE, IsNullable = false)]
		public partial class FNSVipULRequest : Allabex.SMEV.XML.XML.Xml {
			/// <summary>
			/// Конструктор класса
			/// </summary>
			public FNSVipULRequest() {
				this.Namespaces.Add("ul", VipUL_v4_0_6.NAMESPACE);
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ЗапросЮЛ")]
			public ЗапросЮЛ ЗапросЮЛ {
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
			[System.Xml.Serialization.XmlAttributeAttribute("НомерДела")]
			public string НомерДела {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipUL_v4_0_6.NAMESPACE)]
		public partial class ЗапросЮЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИННЮЛ", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ОГРН", typeof(string))]
			[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
			public string Item {
				// The serializer writes this value under the element that ItemElementName names.
				// If only Item is set, the enum stays at its default ИННЮЛ, so an OGRN value would
				// be written as ИННЮЛ.
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnoreAttribute()]
			public ЗапросЮЛТип ItemElementName {
				// This property is not serialized itself and only steers Item's element name; on
				// reading, the serializer fills it from the element it found.
				get;
				set;
			}
		}

		/// <remarks/>
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, Namespace = VipUL_v4_0_6.NAMESPACE)]
		public enum ЗапросЮЛТип {
			/// <remarks/>
			ИННЮЛ,
			/// <remarks/>
			ОГРН,
		}
	}
}
