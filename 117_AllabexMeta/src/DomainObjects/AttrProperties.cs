using System;
using System.Xml.Serialization;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// One set of attributes (a &lt;ctrl name="..."&gt; or &lt;lbl&gt; element): its &lt;prop&gt; elements.
    /// </summary>
    [Serializable]
    public class AttrProperties
    {
        [XmlAttribute("name")]
        public string name;

        [XmlElement("prop")]
        public Prop[] Props { get; set; }
    }
}
