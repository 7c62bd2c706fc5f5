namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.ZADORG.v4_0_4 {
	/// <summary>
	/// Запрос сведений о наличии (отсутствии) задолженности организации (ФНС, 4.0.4): организация
	/// по ИНН. Ответ (ZadorgResponse) только отмечается по типу сведений.
	/// </summary>
	public class FNSZadorg_v4_0_4 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-zadorg/root/548-04/4.0.4";

		/// <summary>
		/// XSD class avalible URL ("Resources/XSD/Smev3/FNS/ZADORG/v4_0_4/fns-zadorg-root.xsd")
		/// </summary>
		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/ZADORG/v4_0_4/fns-zadorg-root.xsd");

		/// <remarks/>
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = FNSZadorg_v4_0_4.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = FNSZadorg_v4_0_4.NAMESPACE, IsNullable = false)]
		public partial class ZadorgRequest : Allabex.SMEV.XML.XML.Xml {
			/// <summary>
			/// Конструктор класса
			/// </summary>
			public ZadorgRequest() {
				this.Namespaces.Add("zd", FNSZadorg_v4_0_4.NAMESPACE);
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИННЮЛ")]
			public string ИННЮЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
			public string ИдЗапрос {
				get;
				set;
			}
		}
	}
}
