using System;
using System.Xml.Serialization;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// Attributes of a form control given as XML: the control's sets (&lt;ctrl&gt; elements) and
    /// its label's set (&lt;lbl&gt;).
    /// </summary>
    [Serializable]
    [XmlRoot("attr")]
    public class Attr
    {
        [XmlElement("ctrl")]
        public AttrProperties[] Ctrl { get; set; }

        [XmlElement("lbl")]
        public AttrProperties Lbl { get; set; }
    }
}
