/*
 * XML root element whose three string values are written as attributes of the element, not as
 * child nodes. Because IsNullable is false, the root is never written in a nil form. The debugger
 * steps over its members.
 */
namespace Allabex.Smeta.DomainObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class InitialSettings {
        [System.Xml.Serialization.XmlAttribute()]
        public string InitialValue1 { get; set; }
        
        [System.Xml.Serialization.XmlAttribute()]
        public string InitialValue2 { get; set; }
        
        [System.Xml.Serialization.XmlAttribute()]
        public string InitialValue3 { get; set; }
        
    }
}
