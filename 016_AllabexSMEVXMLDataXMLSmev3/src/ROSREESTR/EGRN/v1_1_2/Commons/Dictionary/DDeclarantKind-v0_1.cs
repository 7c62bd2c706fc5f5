namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    using System;
    using System.Xml.Serialization;
    
    
    public class DDeclarantKind_v0_1 {
        
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/declarantKind";
        
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    #pragma warning disable 1591
    [Serializable]
    [XmlType(Namespace="http://rosreestr.ru/services/v0.1/commons/directories/declarantKind")]
    [XmlRoot(Namespace="http://rosreestr.ru/services/v0.1/commons/directories/declarantKind", IsNullable=false)]
    public enum DDeclarantKind {
        
        /// <remarks/>
        [XmlEnum("357100000001")]
        CODE_357100000001,
        
        /// <remarks/>
        [XmlEnum("357100000002")]
        CODE_357100000002,
        
        /// <remarks/>
        [XmlEnum("357100000003")]
        CODE_357100000003,
        
        /// <remarks/>
        [XmlEnum("357100000004")]
        CODE_357100000004,
    }
    #pragma warning restore 1591
    }
}
