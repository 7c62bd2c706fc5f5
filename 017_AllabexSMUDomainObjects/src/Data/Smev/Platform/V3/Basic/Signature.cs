using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.WS.SMEV3;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Подпись
    /// Поскольку жизненный цикл объекта подписи предусматривается от получения до отправки, то массив байтов будет создаваться
    /// только в момент создания xml-объекта при отдаче адаптера.
    /// </summary>
    [Serializable]
    public class Signature
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string Version;

        /// <summary>
        /// Имя тэга
        /// </summary>
        public string TagName;

        /// <summary>
        /// Сертификат
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// Идентификатор сообщения, по которому производится формирование подписи
        /// </summary>
        public string SignId;

        /// <summary>
        /// Использование трансформера для подписи (It is necessary to sign with the white spaces, because another side checks the digest signature numeral without the tag deleting.)
        /// </summary>
        public bool UseSmevTransform;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Signature()
        {
            // Signing with the transform is the default. Objects parsed from XML never run this
            // constructor, so for them the field is false.
            UseSmevTransform = true;
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlElement"></param>
        /// <param name="version"></param>
        public Signature(XmlElement xmlElement, string version)
        {
            Version = version;

            // SignId is taken from the first XML-DSig Reference URI as written, including any
            // leading "#".
            SignId = xmlElement.GetElementByTagName("Reference", Namespaces.XmlSigNameSpace).GetAttribute("URI");
            // Keeping the element's local name lets GetXml write the signature back under the same
            // tag.
            TagName = xmlElement.LocalName;
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public void GetXml(XmlDocument xmlDocument, XmlElement parentElement)
        {
            string signature = null;
            if (Certificate != null)
            {
                // The signature is computed over the document as it stands, so every signed
                // element must already be in place before this call.
                signature = Smev3Sign.ComputeSmev3Signature(xmlDocument, Certificate, UseSmevTransform, new[] { SignId }).OuterXml;
            }

            // Without a certificate nothing is added at all, and no empty signature element is
            // written.
            if (!string.IsNullOrEmpty(signature))
            {
                // The element is appended under parentElement.
                XmlUtils.AddChildElement(parentElement, string.Empty, TagName, Namespaces.Smev3NameSpace(Version)).InnerXml = signature;
            }
        }
    }
}
