using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMU.Smev.Exceptions;
using Allabex.SMU.XML.Serialization;

namespace Allabex.SMU.Smev
{
    /// <summary>
    /// Вспомогательный класс для работы с подписью в ПТК "СМЭВ".
    /// </summary>
    public static class SmevSign
    {
        public const string XmlDsigGost3411Url = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        public const string XmlDsigGost3410Url = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";

        #region ComputeSmev3Signature

        /// <summary>
        /// Вычисляет ГОСТ электронную подпись для передаваемого документа в ПТК "СМЭВ", 
        /// согласно спецификации "Использование электронной подписи и файлов-вложений" версии 1.1.3 от 18.06.2013.
        /// </summary>
        /// <param name="document">Подписываемый XML-документ.</param>
        /// <param name="certificate">Сертификат ключа подписи.</param>
        /// <param name="useSmevTransform">Использовать ли преобразование СМЭВ?</param>
        /// <param name="references">Список идентификаторов подписываемых элементов.</param>
        /// <returns>Подпись.</returns>
        public static XmlElement ComputeSmev3Signature(
            XmlDocument document, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            document.PreserveWhitespace = true;
            
            var signedXml = new SignedXml(document);
            return ComputeSmev3Signature(signedXml, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Вычисляет ГОСТ электронную подпись для передаваемого документа в ПТК "СМЭВ", 
        /// согласно спецификации "Использование электронной подписи и файлов-вложений" версии 1.1.3 от 18.06.2013.
        /// </summary>
        /// <typeparam name="T">Тип подписываемого документа.</typeparam>
        /// <param name="obj">Подписываемый XML-документ.</param>
        /// <param name="certificate">Сертификат ключа подписи.</param>
        /// <param name="useSmevTransform">Использовать ли преобразование СМЭВ?</param>
        /// <param name="references">Список идентификаторов подписываемых элементов.</param>
        /// <returns>Подпись.</returns>
        public static XmlElement ComputeSmev3Signature<T>(
            T obj, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
            where T : XML.XML.Xml
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            return ComputeSmev3Signature(obj, obj.Namespaces, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Вычисляет ГОСТ электронную подпись для передаваемого документа в ПТК "СМЭВ", 
        /// согласно спецификации "Использование электронной подписи и файлов-вложений" версии 1.1.3 от 18.06.2013.
        /// </summary>
        /// <typeparam name="T">Тип подписываемого документа.</typeparam>
        /// <param name="obj">Подписываемый XML-документ.</param>
        /// <param name="namespaces">Пространства имён.</param>
        /// <param name="certificate">Сертификат ключа подписи.</param>
        /// <param name="useSmevTransform">Использовать ли преобразование СМЭВ?</param>
        /// <param name="references">Список идентификаторов подписываемых элементов.</param>
        /// <returns>Подпись.</returns>
        public static XmlElement ComputeSmev3Signature<T>(
            T obj, XmlSerializerNamespaces namespaces, 
            X509Certificate2 certificate, bool useSmevTransform, params string[] references) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            var element = Serializer.SerializeToXmlElement(obj, namespaces);
            return ComputeSmev3Signature(element, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Вычисляет ГОСТ электронную подпись для передаваемого документа в ПТК "СМЭВ", 
        /// согласно спецификации "Использование электронной подписи и файлов-вложений" версии 1.1.3 от 18.06.2013.
        /// </summary>
        /// <param name="element">Подписываемый элемент.</param>
        /// <param name="certificate">Сертификат ключа подписи.</param>
        /// <param name="useSmevTransform">Использовать ли преобразование СМЭВ?</param>
        /// <param name="references">Список идентификаторов подписываемых элементов.</param>
        /// <returns>Подпись.</returns>
        public static XmlElement ComputeSmev3Signature(
            XmlElement element, X509Certificate2 certificate, 
            bool useSmevTransform, params string[] references)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            if (element.OwnerDocument != null)
            {
                element.OwnerDocument.PreserveWhitespace = true;
            }

            var signedXml = new SignedXml(element);
            return ComputeSmev3Signature(signedXml, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Вычисляет ГОСТ электронную подпись для передаваемого документа в ПТК "СМЭВ", 
        /// согласно спецификации "Использование электронной подписи и файлов-вложений" версии 1.1.3 от 18.06.2013.
        /// </summary>
        /// <param name="signedXml">Подписываемый XML-документ.</param>
        /// <param name="certificate">Сертификат ключа подписи.</param>
        /// <param name="useSmevTransform">Использовать ли преобразование СМЭВ?</param>
        /// <param name="references">Список идентификаторов подписываемых элементов.</param>
        /// <returns>Подпись.</returns>
        private static XmlElement ComputeSmev3Signature(
            SignedXml signedXml, X509Certificate2 certificate, 
            bool useSmevTransform, params string[] references)
        {
            if (signedXml == null)
            {
                throw new ArgumentNullException("signedXml");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            signedXml.SigningKey = certificate.PrivateKey;

            foreach (var reference in references)
            {
                var xmlReference = new Reference
                {
                    Uri = "#" + reference,
                    DigestMethod = XmlDsigGost3411Url
                };

                var c14Transform = new XmlDsigExcC14NTransform();
                xmlReference.AddTransform(c14Transform);

                if (useSmevTransform)
                {
                    var smevTransform = new XmlDsigSmevTransform();
                    xmlReference.AddTransform(smevTransform);
                }

                signedXml.AddReference(xmlReference);
            }

            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;

            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = XmlDsigGost3410Url;

            signedXml.ComputeSignature();

            var xmlDigitalSignature = signedXml.GetXml();

            return xmlDigitalSignature;
        }

        #endregion

        #region CheckSignatures

        /// <summary>
        /// Проверяет подписи XML-документа.
        /// </summary>
        /// <param name="document">Проверяемый документ.</param>
        /// <param name="certificates">Сертификаты подписавших документ лиц.</param>
        /// <returns>true, если подписи верны, иначе false.</returns>
        public static bool CheckSignatures(XmlDocument document, out List<X509Certificate2> certificates)
        {
            certificates = new List<X509Certificate2>();

            // Добавляем специальный трансформ для алгоритма проверки подписи ПТК СМЭВ
            XmlDsigSmevTransform.AddAlgorithm();

            var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0)
            {
                return false;
            }

            foreach (var element in (signatures.Cast<XmlElement>()))
            {
                // Создаём объект проверки подписи и загружаем в него подпись из XML-документа.
                var signedXml = new SignedXml(document);
                signedXml.LoadXml(element);

                // Выгружаем сертификаты
                var currentCertificates =
                    signedXml.Signature.KeyInfo.OfType<KeyInfoX509Data>()
                        .Where(data => data.Certificates != null && data.Certificates.Count > 0)
                        .SelectMany(data => data.Certificates.Cast<X509Certificate2>())
                        .ToList();
                certificates.AddRange(currentCertificates);

                if (!signedXml.CheckSignature())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Проверяет подписи XML-документа.
        /// </summary>
        /// <param name="xml">XML-документ.</param>
        /// <param name="checkCertificates">Проверять ли сертификаты?</param>
        public static void CheckSignatures(string xml, bool checkCertificates)
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);

            CheckSignatures(document, checkCertificates);
        }

        /// <summary>
        /// Проверяет подписи XML-документа.
        /// </summary>
        /// <param name="document">Проверяемый документ.</param>
        /// <param name="checkCertificates">Проверять ли сертификаты?</param>
        public static void CheckSignatures(XmlDocument document, bool checkCertificates)
        {
            List<X509Certificate2> certificates;
            if (!CheckSignatures(document, out certificates))
            {
                throw new SignatureCheckException();
            }

            if (checkCertificates)
            {
                var invalidCerts =
                    certificates.Where(certificate => !certificate.Verify()).ToList();

                if (invalidCerts.Count != 0)
                {
                    throw new CertificatesVerifyException(invalidCerts);
                }
            }
        }

        #endregion
    }
}
