/*
 * Builds a request with SmevRequestHelper.PrepareRequest for one certificate and actor, then reads
 * back the Security header, its token and its XML signature. WsuSignedXml lets SignedXml resolve
 * references by wsu:Id, so the signature can be checked before and after the body is changed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.DomainObjects.Utils;
using Xunit;

namespace Allabex.SMU.Tests
{
    // An SMEV 2 SOAP request: the body is signed in the header's WS-Security element of the actor,
    // with the certificate as token; the signature no longer holds once the body changes.
    public class Smev2RequestTests
    {
        /// <summary>
        /// Namespaces of the WS-Security header and of the wsu:Id attribute, plus the actor the
        /// certificate signs for.
        /// </summary>
        private const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string Actor = "http://smev.gosuslugi.ru/actors/smev";

        private class WsuSignedXml : SignedXml
        {
            public WsuSignedXml(XmlDocument document) : base(document)
            {
            }

            /// <summary>
            /// SignedXml on its own finds reference targets only by unprefixed Id attributes, so it
            /// would not find the body's wsu:Id. This override looks up any element whose wsu:Id
            /// equals the reference value.
            /// </summary>
            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                var manager = new XmlNamespaceManager(document.NameTable);
                manager.AddNamespace("wsu", Wsu);
                return (XmlElement)document.SelectSingleNode("//*[@wsu:Id='" + idValue + "']", manager);
            }
        }

        [Fact]
        public void RequestBodyIsSignedInTheHeaderForTheActor()
        {
            using (var certificate = TestCertificate.Create())
            {
                var request = SmevRequestHelper.PrepareRequest("<m:Query xmlns:m=\"urn:q\">1</m:Query>",
                    new List<SmevCertificate> { new SmevCertificate { Autor = Actor, Certificate = certificate } });

                var security = (XmlElement)request.GetElementsByTagName("Security", Wsse)[0];
                // The actor attribute sits in the SOAP 1.1 envelope namespace.
                Assert.Equal(Actor, security.GetAttribute("actor", "http://schemas.xmlsoap.org/soap/envelope/"));
                // The token is the certificate's raw DER bytes in Base64.
                Assert.Equal(Convert.ToBase64String(certificate.RawData), security.GetElementsByTagName("BinarySecurityToken", Wsse)[0].InnerText);
                var signedXml = new WsuSignedXml(request);
                signedXml.LoadXml((XmlElement)security.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
                // true checks the signature value only, without building the certificate chain.
                Assert.True(signedXml.CheckSignature(certificate, true));

                // Changing the signed Query text after loading breaks the digest, so the same
                // check must now fail.
                request.GetElementsByTagName("Query", "urn:q")[0].InnerText = "2";
                Assert.False(signedXml.CheckSignature(certificate, true));
            }
        }
    }
}
