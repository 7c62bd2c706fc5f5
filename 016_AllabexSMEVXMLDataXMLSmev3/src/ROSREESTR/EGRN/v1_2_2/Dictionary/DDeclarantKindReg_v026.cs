namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary {
    
    
    /// <remarks/>
    public class DDeclarantKindReg_v026 {
        
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/declarantKindReg";
        
        public DDeclarantKindReg_v026() {
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/declarantKindReg")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/declarantKindReg", IsNullable=false)]
        public enum DDeclarantKindReg {
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357001001000")]
            CODE_357001001000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357002000000")]
            CODE_357002000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357003000000")]
            CODE_357003000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357004000000")]
            CODE_357004000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357005000000")]
            CODE_357005000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006001000")]
            CODE_357006001000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006002000")]
            CODE_357006002000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006003000")]
            CODE_357006003000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006004000")]
            CODE_357006004000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006005000")]
            CODE_357006005000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006006000")]
            CODE_357006006000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357006099000")]
            CODE_357006099000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357007000000")]
            CODE_357007000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357008000000")]
            CODE_357008000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357009000000")]
            CODE_357009000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357010000000")]
            CODE_357010000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357011000000")]
            CODE_357011000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357012000000")]
            CODE_357012000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357013000000")]
            CODE_357013000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357014000000")]
            CODE_357014000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357015000000")]
            CODE_357015000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357016000000")]
            CODE_357016000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357017000000")]
            CODE_357017000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357018000000")]
            CODE_357018000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357019000000")]
            CODE_357019000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357020000000")]
            CODE_357020000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357021000000")]
            CODE_357021000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357022000000")]
            CODE_357022000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357023000000")]
            CODE_357023000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357024000000")]
            CODE_357024000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357025000000")]
            CODE_357025000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357026000000")]
            CODE_357026000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357027000000")]
            CODE_357027000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357028000000")]
            CODE_357028000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357029000000")]
            CODE_357029000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357030000000")]
            CODE_357030000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357031000000")]
            CODE_357031000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357032000000")]
            CODE_357032000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357033000000")]
            CODE_357033000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357034000000")]
            CODE_357034000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357035000000")]
            CODE_357035000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357036000000")]
            CODE_357036000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357037000000")]
            CODE_357037000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357038000000")]
            CODE_357038000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357039000000")]
            CODE_357039000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357040000000")]
            CODE_357040000000,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357099000000")]
            CODE_357099000000,
        }
    }
}
