using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Utils;

namespace Allabex.SMU.WS.SMEV3
{
    /// <summary>
    /// Signing of SMEV 3 messages.
    /// </summary>
    public static class Smev3Sign
    {
        /// <summary>
        /// XML-DSig signature by the SMEV 3 rules over the elements with the given Ids.
        /// </summary>
        public static XmlElement ComputeSmev3Signature(XmlDocument xmlDocument, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
        {
            return XmlSignUtils.ComputeSmev3Signature(xmlDocument, certificate, useSmevTransform, references);
        }
    }
}
