using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Allabex.WinCrypto;

namespace Allabex.Security.Signing
{
    /// <summary>
    /// Готовый блок SignedInfo подписи XML-DSig (http://www.w3.org/2000/09/xmldsig#), переданный текстом:
    /// алгоритм хэширования и значение хэша ссылки, преобразования ссылки и канонический вид блока,
    /// который и подписывается.
    /// </summary>
    public class SignedInfo
    {
        private const string XmlDsigNamespace = "http://www.w3.org/2000/09/xmldsig#";

        private readonly XmlElement m_element;
        private readonly XmlNamespaceManager m_ns;

        /// <param name="signedInfo">Текст XML с элементом SignedInfo (корневым или вложенным).</param>
        /// <param name="pubkeyAlgOid">OID алгоритма открытого ключа подписанта: задает алгоритм
        /// хэширования, если в блоке нет DigestMethod.</param>
        /// <param name="xmlSign">Подпись вложена в подписанный XML-документ (охватывающая).</param>
        public SignedInfo(string signedInfo, string pubkeyAlgOid, bool xmlSign)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(signedInfo);
            m_ns = new XmlNamespaceManager(doc.NameTable);
            m_ns.AddNamespace("ds", XmlDsigNamespace);
            m_element = doc.DocumentElement.LocalName == "SignedInfo"
                ? doc.DocumentElement
                : (XmlElement)doc.SelectSingleNode("//ds:SignedInfo", m_ns);
            if (m_element == null)
                throw new FormatException("SignedInfo");
            XmlSign = xmlSign;

            var digestMethod = (XmlElement)m_element.SelectSingleNode("ds:Reference/ds:DigestMethod", m_ns);
            string uri = digestMethod == null ? null : digestMethod.GetAttribute("Algorithm");
            if (!String.IsNullOrEmpty(uri))
                HashOid = WinCryptoApi.UriByOid.Where(p => p.Value == uri).Select(p => p.Key).FirstOrDefault();
            string signAlg, hashAlg;
            if (HashOid == null && pubkeyAlgOid != null
                && WinCryptoApi.SignAlgByPubAlg.TryGetValue(pubkeyAlgOid, out signAlg)
                && WinCryptoApi.HashAlgBySignAlg.TryGetValue(signAlg, out hashAlg))
                HashOid = hashAlg;
        }

        /// <summary>
        /// OID алгоритма хэширования ссылки.
        /// </summary>
        public string HashOid { get; private set; }

        /// <summary>
        /// Подпись вложена в подписанный документ.
        /// </summary>
        public bool XmlSign { get; private set; }

        /// <summary>
        /// Значение хэша ссылки (DigestValue); присваивание меняет и текст блока.
        /// </summary>
        public byte[] HashValue
        {
            get
            {
                var node = m_element.SelectSingleNode("ds:Reference/ds:DigestValue", m_ns);
                return node == null ? new byte[0] : Convert.FromBase64String(node.InnerText.Trim());
            }
            set
            {
                var node = m_element.SelectSingleNode("ds:Reference/ds:DigestValue", m_ns);
                if (node != null)
                    node.InnerText = Convert.ToBase64String(value);
            }
        }

        /// <summary>
        /// URI ссылки ("" - весь документ, "#id" - элемент с этим Id).
        /// </summary>
        public string ReferenceUri
        {
            get
            {
                var reference = (XmlElement)m_element.SelectSingleNode("ds:Reference", m_ns);
                return reference == null ? "" : reference.GetAttribute("URI");
            }
        }

        /// <summary>
        /// Алгоритмы преобразований ссылки по порядку.
        /// </summary>
        public string[] Transforms
        {
            get
            {
                return m_element.SelectNodes("ds:Reference/ds:Transforms/ds:Transform", m_ns).Cast<XmlElement>()
                    .Select(t => t.GetAttribute("Algorithm")).ToArray();
            }
        }

        /// <summary>
        /// Блок в каноническом виде по его CanonicalizationMethod (по умолчанию исключающая
        /// канонизация) - текст, который подписывается.
        /// </summary>
        public string GetString()
        {
            var method = (XmlElement)m_element.SelectSingleNode("ds:CanonicalizationMethod", m_ns);
            string algorithm = method == null ? SignedXml.XmlDsigExcC14NTransformUrl : method.GetAttribute("Algorithm");
            using (var stream = Canonicalize(m_element, algorithm))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Канонический вид элемента вместе с объявлениями пространств имен, видимыми от предков.
        /// </summary>
        public static Stream Canonicalize(XmlElement element, string algorithm)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            var copy = (XmlElement)doc.ImportNode(element, true);
            for (var parent = element.ParentNode as XmlElement; parent != null; parent = parent.ParentNode as XmlElement)
                foreach (XmlAttribute attr in parent.Attributes)
                    if ((attr.Prefix == "xmlns" || (attr.Prefix == "" && attr.LocalName == "xmlns")) && !copy.HasAttribute(attr.Name))
                        copy.SetAttribute(attr.Name, attr.Value);
            doc.AppendChild(copy);

            Transform transform;
            if (algorithm == SignedXml.XmlDsigExcC14NTransformUrl)
                transform = new XmlDsigExcC14NTransform();
            else if (algorithm == SignedXml.XmlDsigExcC14NWithCommentsTransformUrl)
                transform = new XmlDsigExcC14NWithCommentsTransform();
            else if (algorithm == SignedXml.XmlDsigC14NTransformUrl)
                transform = new XmlDsigC14NTransform();
            else if (algorithm == SignedXml.XmlDsigC14NWithCommentsTransformUrl)
                transform = new XmlDsigC14NWithCommentsTransform();
            else
                throw new NotSupportedException(algorithm);
            transform.LoadInput(doc);
            return (Stream)transform.GetOutput(typeof(Stream));
        }
    }
}
