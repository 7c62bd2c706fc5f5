using System;
using System.Xml.Serialization;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// One attribute: &lt;prop name="COLOR" value="Red" /&gt;.
    /// </summary>
    [Serializable]
    public class Prop
    {
        [XmlAttribute("name")]
        public string name;

        [XmlAttribute("value")]
        public string value;
    }
}
