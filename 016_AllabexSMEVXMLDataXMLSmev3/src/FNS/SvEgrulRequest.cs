/*
 * Abstract base for a legal-entity register request, serialized through the shared Xml base.
 * ИдЗапрос and НомерДел become root attributes, and НомерДел is dropped when blank through its
 * Specified flag. БазовыйЗапросЮЛ writes one value as an ИННЮЛ or ОГРН element, chosen by
 * ТипЗначения.
 */
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS
{
    public abstract class SvEgrulRequest : Allabex.SMEV.XML.XML.Xml
    {
        /// <summary>
        /// Expression-bodied, so the resource URI is looked up again on every read.
        /// </summary>
        public static string XSL => AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/EGRUL/VO_RUGFX_01.xsl");

        /// <summary>
        /// XmlSerializer ignores this property, so setting it alone adds nothing to the output.
        /// </summary>
        [XmlIgnore()]
        public БазовыйЗапросЮЛ ЗапросЮЛ { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute("ИдЗапрос")]
        public string ИдЗапрос { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute("НомерДел")]
        public string НомерДел { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool НомерДелSpecified => !string.IsNullOrWhiteSpace(НомерДел);
    }

    /// <remarks/>
    public abstract class БазовыйЗапросЮЛ
    {

        /// <remarks/>
        [XmlElementAttribute("ИННЮЛ")]
        [XmlElementAttribute("ОГРН")]
        [XmlChoiceIdentifierAttribute("ТипЗначения")]
        public string Значение { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public ЗапросЮЛТипЗначения ТипЗначения { get; set; }
    }
}
