/*
 * Reject codes with their XML names. Values are implicit, 0 to 4 in order, and VersionNotSupported
 * is written with the same XML text as UNKNOWN_REQUEST_DESCRIPTION.
 */
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3RejectCode
    {
        [XmlEnum("ACCESS_DENIED")]
        ACCESS_DENIED,

        [XmlEnum("NO_DATA")]
        NO_DATA,

        [XmlEnum("UNKNOWN_REQUEST_DESCRIPTION")]
        UNKNOWN_REQUEST_DESCRIPTION,

        [XmlEnum("FAILURE")]
        FAILURE,

        [XmlEnum("UNKNOWN_REQUEST_DESCRIPTION")]
        VersionNotSupported
    }
}
