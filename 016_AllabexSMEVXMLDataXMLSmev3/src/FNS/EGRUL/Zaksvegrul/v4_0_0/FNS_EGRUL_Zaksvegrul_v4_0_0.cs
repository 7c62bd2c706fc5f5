namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRUL.Zaksvegrul.v4_0_0 {
    using System.Xml.Serialization;
    
    
    public class FnsZaksvegrulTypes_4_0_0 {
        
        public const string NAMESPACE = "urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0";
        
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute("ВложенияТип", Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0", IsNullable=true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ВложенияТип {
            private System.Collections.Generic.List<FnsZaksvegrulTypes_4_0_0.ВложениеТип> field;
            
            [System.Xml.Serialization.XmlElementAttribute("Вложение")]
            public System.Collections.Generic.List<FnsZaksvegrulTypes_4_0_0.ВложениеТип> Вложение {
                get {
                    return this.field;
                }
                set {
                    this.field = value;
                }
            }
        }
        
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute("ВложениеТип", Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0", IsNullable=true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ВложениеТип {
            private string имяФайлаField;
            
            private ВложениеТипВидФайла видФайлаField;
            
            private string типФайлаField;
            
            private string форматФайлаField;
            
            private string имяАрхиваField;
            
            [System.Xml.Serialization.XmlElementAttribute("ИмяФайла")]
            public string ИмяФайла {
                get {
                    return this.имяФайлаField;
                }
                set {
                    this.имяФайлаField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("ВидФайла")]
            public ВложениеТипВидФайла ВидФайла {
                get {
                    return this.видФайлаField;
                }
                set {
                    this.видФайлаField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("ТипФайла")]
            public string ТипФайла {
                get {
                    return this.типФайлаField;
                }
                set {
                    this.типФайлаField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("ФорматФайла")]
            public string ФорматФайла {
                get {
                    return this.форматФайлаField;
                }
                set {
                    this.форматФайлаField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute("ИмяАрхива")]
            public string ИмяАрхива {
                get {
                    return this.имяАрхиваField;
                }
                set {
                    this.имяАрхиваField = value;
                }
            }
        }
        
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        public enum ВложениеТипВидФайла {
            
            [System.Xml.Serialization.XmlEnumAttribute("ЕГРЮЛ_ЗАКР_СВЕД")]
            ЕГРЮЛ_ЗАКР_СВЕД,
        }
    }
    
    public class FnsZaksvegrul_4_0_0 {
        
        public const string NAMESPACE = "urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0";
        
        public static string XSD
        {
            get => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/EGRUL/Zaksvegrul/v4_0_0/fns-zaksvegrul-ru-root.xsd");
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0", IsNullable=false)]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ZAKRSVEGRULRequest : SvEgrulRequest {
            public ZAKRSVEGRULRequest()
            {
                Namespaces.Add("egrul", NAMESPACE);
                Namespaces.Add("egrult", FnsZaksvegrulTypes_4_0_0.NAMESPACE);
                ЗапросЮЛ = new ЗапросЮЛ();
            }

            [System.Xml.Serialization.XmlElementAttribute("ЗапросЮЛ")]
            public new ЗапросЮЛ ЗапросЮЛ {
                get {
                    return (ЗапросЮЛ)base.ЗапросЮЛ;
                }
                set {
                    base.ЗапросЮЛ = value;
                }
            }
        }
        
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ЗапросЮЛ : БазовыйЗапросЮЛ {
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0", IsNullable=false)]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-fns-zaksvegrul/root/312-83/4.0.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ZAKRSVEGRULResponse : ISvEgripEgrulResponse {
            private System.Collections.Generic.List<FnsZaksvegrulTypes_4_0_0.ВложениеТип> field;

            private string fieldId;

            [System.Xml.Serialization.XmlArrayItemAttribute("Вложение", Namespace="urn://x-artefacts-fns-zaksvegrul/types/312-83/4.0.0", IsNullable=false)]
            public System.Collections.Generic.List<FnsZaksvegrulTypes_4_0_0.ВложениеТип> Вложение {
                get {
                    return this.field;
                }
                set {
                    this.field = value;
                }
            }
            
            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public string ИдЗапрос {
                get {
                    return this.fieldId;
                }
                set {
                    this.fieldId = value;
                }
            }
        }
    }
}
