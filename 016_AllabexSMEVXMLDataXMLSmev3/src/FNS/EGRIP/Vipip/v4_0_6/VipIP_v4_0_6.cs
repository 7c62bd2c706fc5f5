namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_6 {
	/// <remarks/>
	public class VipIP_v4_0_6 {
		/// <summary>
		/// Пространство имен xml для текущего класса
		/// </summary>
		public const string NAMESPACE = "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.6";

		/// <summary>
		/// XSD class avalible URL ("Resources/XSD/Smev3/FNS/EGRIP/v4_0_6/fns-vipip-tosmv-ru.xsd")
		/// </summary>
		public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRIP/v4_0_6/fns-vipip-tosmv-ru.xsd");

		/// <summary>
		/// XSL class avalible URL ("Resources/XSL/Smev3/FNS/EGRIP/v4_0_6/VipIP_v4_0_6.xsl")
		/// </summary>
		public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/EGRIP/v4_0_6/VipIP_v4_0_6.xsl");

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = VipIP_v4_0_6.NAMESPACE, IsNullable = false)]
		public partial class FNSVipIPRequest : Allabex.SMEV.XML.XML.Xml {
			/// <summary>
			/// Конструктор класса
			/// </summary>
			public FNSVipIPRequest() {
				// Create namespaces
				this.Namespaces.Add("ip", VipIP_v4_0_6.NAMESPACE);
				this.Namespaces.Add("ipt", "urn://x-artefacts-fns/vipip-types/4.0.6");
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ЗапросИП")]
			public ЗапросИП ЗапросИП {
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
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class ЗапросИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ИНН", typeof(string))]
			[System.Xml.Serialization.XmlElementAttribute("ОГРНИП", typeof(string))]
			[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
			public string Item {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnoreAttribute()]
			public ЗапросИПТип ItemElementName {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = VipIP_v4_0_6.NAMESPACE, IsNullable = false)]
		public partial class FNSVipIPResponse : IEgripEgrul406Response {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("AttachmentsBlock", typeof(VipIPTypes_v4_0_6._AttachmentsBlockType))]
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
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвФЛ")]
			public СвФЛ СвФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвГражд")]
			public СвГражд СвГражд {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвАдрМЖ")]
			public СвАдрМЖ СвАдрМЖ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвАдрЭлПочты")]
			public СвАдрЭлПочты СвАдрЭлПочты {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвРегИП")]
			public СвРегИП СвРегИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвРегОрг")]
			public СвРегОрг СвРегОрг {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвСтатус")]
			public СвСтатусИнформ СвСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвПрекращ")]
			public СвПрекращ СвПрекращ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвУчетНО")]
			public СвУчетНО СвУчетНО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвРегПФ")]
			public СвРегПФ СвРегПФ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвРегФСС")]
			public СвРегФСС СвРегФСС {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвОКВЭД")]
			public СвОКВЭД СвОКВЭД {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвЛицензия")]
			public System.Collections.Generic.List<СвЛицензия> СвЛицензия {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвЗапЕГРИП")]
			public System.Collections.Generic.List<СвЗапЕГРИП> СвЗапЕГРИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаВып {
				get;
				set;
			}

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

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public КодВидИП КодВидИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимВидИП {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвФЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ФИОРус")]
			public VipIPTypes_v4_0_6.ФИО1Тип ФИОРус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ФИОЛат")]
			public VipIPTypes_v4_0_6.ФИО1Тип ФИОЛат {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public Пол Пол {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвГражд {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public ВидГражд ВидГражд {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ОКСМ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимСтран {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвАдрМЖ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("АдресРФ")]
			public VipIPTypes_v4_0_6.АдрРФИПОткрТип АдресРФ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвАдрЭлПочты {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute("E-mail")]
			public string Email {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвРегИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвКФХ")]
			public СвКФХ СвКФХ {
				get;
				set;
			}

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
			public string РегНом {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаРег {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимРО {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвКФХ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ОГРН {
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
			public string НаимЮЛПолн {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвРегОрг {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КодНО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимНО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string АдрРО {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвСтатусИнформ {
			/// <remarks/>
			public СвСтатусТип СвСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвСтатусТип {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public КодСтатуса КодСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимСтатус {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвПрекращ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвСтатус")]
			public СвСтатусПрекращ СвСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвНовЮЛ")]
			public СвНовЮЛ СвНовЮЛ {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвСтатусПрекращ {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КодСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимСтатус {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаПрекращ {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвНовЮЛ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ОГРН {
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
			public string НаимЮЛПолн {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвУчетНО {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвНО")]
			public СвНО СвНО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ИННФЛ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаПостУч {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвНО {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КодНО {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимНО {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвРегПФ {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвОргПФ")]
			public СвОргПФ СвОргПФ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string РегНомПФ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаРег {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвОргПФ {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КодПФ {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимПФ {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвРегФСС {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвОргФСС")]
			public СвОргФСС СвОргФСС {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string РегНомФСС {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаРег {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвОргФСС {
			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string КодФСС {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НаимФСС {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвОКВЭД {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвОКВЭДОсн")]
			public VipIPTypes_v4_0_6.СвОКВЭДТип СвОКВЭДОсн {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвОКВЭДДоп")]
			public System.Collections.Generic.List<VipIPTypes_v4_0_6.СвОКВЭДТип> СвОКВЭДДоп {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвЛицензия {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("НаимЛицВидДеят")]
			public System.Collections.Generic.List<string> НаимЛицВидДеят {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("МестоДейстЛиц")]
			public System.Collections.Generic.List<string> МестоДейстЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ЛицОргВыдЛиц")]
			public string ЛицОргВыдЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвПриостЛиц")]
			public СвПриостЛиц СвПриостЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string НомЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаНачЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаОкончЛиц {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвПриостЛиц {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДата {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаИспр {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаПриостЛиц {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ЛицОргПриостЛиц {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвЗапЕГРИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ВидЗап")]
			public VipIPTypes_v4_0_6.ВидЗапТип ВидЗап {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвРегОрг")]
			public VipIPTypes_v4_0_6.СвРегОргТип СвРегОрг {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СведПредДок")]
			public System.Collections.Generic.List<СведПредДок> СведПредДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвСвид")]
			public System.Collections.Generic.List<СвСвид> СвСвид {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспрПред")]
			public VipIPTypes_v4_0_6.ИдГРНИПДатаТип ГРНИПДатаИспрПред {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаНедПред")]
			public VipIPTypes_v4_0_6.ИдГРНИПДатаТип ГРНИПДатаНедПред {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("СвСтатусЗап")]
			public СвСтатусЗап СвСтатусЗап {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
			public string ИдЗап {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string ГРНИП {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаЗап {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СведПредДок {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("НаимДок")]
			public string НаимДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("НомДок")]
			public string НомДок {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ДатаДок", DataType = "date")]
			public System.DateTime ДатаДок {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвСвид {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаСвидНед")]
			public VipIPTypes_v4_0_6.ГРНИПДатаТип ГРНИПДатаСвидНед {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string Серия {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute()]
			public string Номер {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
			public System.DateTime ДатаВыдСвид {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Need for SOAP serialisation")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.ComponentModel.DesignerCategoryAttribute("code")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public partial class СвСтатусЗап {
			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаНед")]
			public VipIPTypes_v4_0_6.ИдГРНИПДатаТип ГРНИПДатаНед {
				get;
				set;
			}

			/// <remarks/>
			[System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
			public System.Collections.Generic.List<VipIPTypes_v4_0_6.ИдГРНИПДатаТип> ГРНИПДатаИспр {
				get;
				set;
			}
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public enum ВидГражд {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("1")]
			ГражданинРоссийскойФедерации,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			ИностранныйГражданин,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("3")]
			ЛицоБезГражданства,
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public enum ЗапросИПТип {
			/// <remarks/>
			ИНН,
			/// <remarks/>
			ОГРНИП,
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public enum КодВидИП {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("1")]
			ИндивидуальныйПредприниматель,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			ГлаваКрестьянскогоФермерскогоХозяйства,
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public enum КодСтатуса {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("101")]
			CODE_101,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("102")]
			CODE_102,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("103")]
			CODE_103,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("104")]
			CODE_104,
		}

		/// <remarks/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
		[System.SerializableAttribute()]
		[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = VipIP_v4_0_6.NAMESPACE)]
		public enum Пол {
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("1")]
			М,
			/// <remarks/>
			[System.Xml.Serialization.XmlEnumAttribute("2")]
			Ж,
		}
	}
}
