/*
 * Abstract base for an individual-entrepreneur register request, serialized through the shared Xml
 * base. ИдЗапрос and НомерДел become root attributes, and НомерДел is dropped when blank through
 * its Specified flag. БазовыйЗапросИП writes one value as an ИННФЛ or ОГРНИП element, chosen by
 * ТипЗначения.
 */
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS
{
    public abstract class SvEgripRequest : Allabex.SMEV.XML.XML.Xml
    {
        /// <summary>
        /// Expression-bodied, so the resource URI is looked up again on every read.
        /// </summary>
        public static string XSL => AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/EGRIP/VO_RIGFX_01.xsl");

        /// <summary>
        /// XmlSerializer ignores this property, so setting it alone adds nothing to the output.
        /// </summary>
        [XmlIgnore()]
        public БазовыйЗапросИП ЗапросИП { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute("НомерДел")]
        public string НомерДел { get; set; }

        /// <remarks/>
        [XmlIgnore()]
        public bool НомерДелSpecified => !string.IsNullOrWhiteSpace(НомерДел);
    }

    /// <remarks/>
    public abstract class БазовыйЗапросИП
    {

        /// <remarks/>
        [XmlElementAttribute("ИННФЛ")]
        [XmlElementAttribute("ОГРНИП")]
        [XmlChoiceIdentifierAttribute("ТипЗначения")]
        public string Значение { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public ЗапросИПТипЗначения ТипЗначения { get; set; }
    }
}
