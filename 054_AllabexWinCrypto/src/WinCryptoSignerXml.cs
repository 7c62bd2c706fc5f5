using System;
using System.IO;
using SignedXml = System.Security.Cryptography.Xml.SignedXml;
using System.Text;
using System.Xml;
using Allabex.Security.Signing;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Хэширование для подписи XML-DSig: ссылки блока SignedInfo (с ее преобразованиями) и самого блока.
    /// </summary>
    public class WinCryptoSignerXml : WinCryptoSigner
    {
        public WinCryptoSignerXml(WinCryptoArgs args)
            : base(args)
        {
            // Только хэширование по OID алгоритма хэширования, без ключа подписанта.
            m_typeSign = new WinCryptoTypeSignPkcs7(args, true);
        }

        /// <summary>
        /// Хэш ссылки SignedInfo на данные XML (в UTF-8): выбранный по URI элемент после охватывающего
        /// преобразования и канонизации; байты хэша пишутся в поток hash.
        /// </summary>
        public void HashData(Stream data, SignedInfo signedInfo, Stream hash)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(data);

            var element = doc.DocumentElement;
            string uri = signedInfo.ReferenceUri;
            if (!String.IsNullOrEmpty(uri) && uri.StartsWith("#"))
            {
                string id = uri.Substring(1);
                element = (XmlElement)doc.SelectSingleNode(String.Format("//*[@Id='{0}' or @ID='{0}' or @id='{0}']", id));
                if (element == null)
                    throw new XmlException(String.Format("Reference URI [{0}] not found", uri));
            }

            var transforms = signedInfo.Transforms;
            string c14n = SignedXml.XmlDsigExcC14NTransformUrl;
            foreach (var transform in transforms)
            {
                if (transform == SignedXml.XmlDsigEnvelopedSignatureTransformUrl)
                    RemoveSignatures(element);
                else
                    c14n = transform;
            }
            // Подпись внутри документа без явных преобразований - охватывающая.
            if (transforms.Length == 0 && signedInfo.XmlSign)
                RemoveSignatures(element);

            using (var canon = SignedInfo.Canonicalize(element, c14n))
                m_typeSign.Hash(canon, hash);
        }

        /// <summary>
        /// Хэш канонического вида блока SignedInfo; байты хэша пишутся в поток hash.
        /// </summary>
        public void HashSignedInfo(SignedInfo signedInfo, Stream hash)
        {
            using (var data = new MemoryStream(Encoding.UTF8.GetBytes(signedInfo.GetString())))
                m_typeSign.Hash(data, hash);
        }

        private static void RemoveSignatures(XmlElement element)
        {
            var ns = new XmlNamespaceManager(element.OwnerDocument.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            foreach (XmlNode signature in element.SelectNodes(".//ds:Signature", ns))
                signature.ParentNode.RemoveChild(signature);
        }
    }
}
