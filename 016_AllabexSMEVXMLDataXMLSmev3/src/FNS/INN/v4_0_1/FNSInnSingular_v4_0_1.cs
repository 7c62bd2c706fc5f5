/*
 * Builds the XML root of a request for an individual's INN. FNSINNSingularRequest carries a
 * request id attribute, a СведЮЛ element with organization name, INN and OGRN attributes, and a
 * СведФЛ element whose type comes from FNSInnCommons_v4_0_0. The constructor adds two prefixes to
 * the base class's Namespaces: "tns" for this schema and "fns" for the commons one.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1
{
    /// <summary>
    /// Запрос ИНН физического лица по его сведениям (FNS INN singular 4.0.1); missing from the
    /// generated set, written in the shape of FNSInnGroup_v4_0_1 with the members the request
    /// adapter fills.
    /// </summary>
    public class FNSInnSingular_v4_0_1
    {
        /// <summary>
        /// Both nested classes take this value in their type and root attributes, so changing it
        /// renames every element they emit.
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-fns-inn-singular/root/270-18/4.0.1";
        /// <summary>
        /// This runs once, when the type initializes, and resolves the embedded schema path through
        /// AssemblyResources.GetResourceUri.
        /// </summary>
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/FNSInnSingular/v4_0_1/fns-inn-singular-ru-root.xsd");

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("FNSINNSingularRequest", Namespace = NAMESPACE, IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class FNSINNSingularRequest : Allabex.SMEV.XML.XML.Xml
        {
            public FNSINNSingularRequest()
            {
                base.Namespaces.Add("tns", FNSInnSingular_v4_0_1.NAMESPACE);
                // СведФЛ's type is declared in FNSInnCommons_v4_0_0, and this prefix covers that
                // namespace.
                base.Namespaces.Add("fns", FNSInnCommons_v4_0_0.NAMESPACE);
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведЮЛ")]
            public СведЮЛ СведЮЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public FNSInnCommons_v4_0_0.СведФЛТип СведФЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИдЗапрос { get; set; }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведЮЛ
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НаимОрг { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ИННЮЛ { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string ОГРН { get; set; }
        }
    }
}
