using System.Collections.Generic;
using System.Xml;

namespace Allabex.SMEV.XML.WS.SOAP.XML.Soap
{
    /// <summary>
    /// The body of a SOAP envelope: the elements it carries.
    /// </summary>
    public interface SoapBody
    {
        List<XmlElement> Any { get; }
    }
}
