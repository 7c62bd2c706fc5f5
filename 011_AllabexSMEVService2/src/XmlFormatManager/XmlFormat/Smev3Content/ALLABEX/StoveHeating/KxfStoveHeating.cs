/*
 * Decides whether an XML element belongs to the stove-heating format. The local name must be
 * StoveHeatingRequest or StoveHeatingResponse and the namespace must be the 1.0.0 or 1.0.1 URI,
 * both compared with EqualsOIC; anything else returns false.
 */
using Allabex.SMEV.Utils.Extensions.Data;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating;

public class KxfStoveHeating : KnownXmlFormatBase<StoveHeating_XmlFormat>
{
    public override bool Check(XmlElement element)
    {
        if ("StoveHeatingRequest".EqualsOIC(element.LocalName) ||
            "StoveHeatingResponse".EqualsOIC(element.LocalName))
        {
            return "urn://x-artefacts-allabex-ru/stove-heating/1.0.0".EqualsOIC(element.NamespaceURI)
                   || "urn://x-artefacts-allabex-ru/stove-heating/1.0.1".EqualsOIC(element.NamespaceURI);
        }

        return false;
    }
}
