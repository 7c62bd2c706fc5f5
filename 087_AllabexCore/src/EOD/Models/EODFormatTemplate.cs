using System.Xml.Linq;

namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The template of an exchange format: the XSD schema of its documents.
    /// </summary>
    public class EODFormatTemplate
    {
        public XDocument Xsd { get; set; }
    }
}
