namespace Allabex.Core.Data
{
    /// <summary>
    /// What <see cref="XslTransformer.ApplyXslt"/> transforms: the XML file, the stylesheet and the
    /// HTML file it writes.
    /// </summary>
    public class ApplyXsltArgs
    {
        /// <summary>
        /// The XML file to transform.
        /// </summary>
        public string XmlFile { get; set; }

        /// <summary>
        /// URI of the stylesheet; null to take the one the XML file names in its xml-stylesheet
        /// instruction.
        /// </summary>
        public string Xsl { get; set; }

        /// <summary>
        /// The HTML file written; null to write it beside the XML file with the extension .html. Set
        /// to the file written.
        /// </summary>
        public string HtmlFile { get; set; }
    }
}
