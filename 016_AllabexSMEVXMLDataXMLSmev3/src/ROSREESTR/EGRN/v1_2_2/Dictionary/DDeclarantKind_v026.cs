namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary {
    
    
    /// <remarks/>
    public class DDeclarantKind_v026 {
        
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/declarantKind";
        
        public DDeclarantKind_v026() {
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/declarantKind")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/declarantKind", IsNullable=false)]
        public enum DDeclarantKind {
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000001")]
            CODE_357100000001,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000002")]
            CODE_357100000002,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000003")]
            CODE_357100000003,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000004")]
            CODE_357100000004,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000005")]
            CODE_357100000005,
            
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("357100000006")]
            CODE_357100000006,
        }
    }
}
