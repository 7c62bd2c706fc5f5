using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.WS.Cryptography.Algorithms;

namespace Allabex.SMEV.WS.Smev3.Crypto{


    public static class Smev3Sign {

        private static System.Security.Cryptography.AsymmetricAlgorithm GetLegacyPrivateKey(X509Certificate2 cert)
            => cert == null 
                ? null
                : (System.Security.Cryptography.AsymmetricAlgorithm)cert.GetRSAPrivateKey()
                ?? (System.Security.Cryptography.AsymmetricAlgorithm)cert.GetECDsaPrivateKey() 
                ?? (System.Security.Cryptography.AsymmetricAlgorithm)cert.GetDSAPrivateKey()
                ?? cert.PrivateKey;

        public static XmlElement ComputeSmev3Signature(XmlDocument document, X509Certificate2 certificate, bool useSmevTransform, params string[] references){
            if (document == null) throw new ArgumentNullException("document");
            if (certificate == null) throw new ArgumentNullException("certificate");
            document.PreserveWhitespace = true;
            var singedXml = new SignedXml(document);
            return ComputeSmev3Signature(singedXml, certificate, useSmevTransform, references);
        }

        public static XmlElement ComputeSmev3Signature<T>(T obj, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
            where T : Xml
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (certificate == null) throw new ArgumentNullException("certificate");
            return ComputeSmev3Signature(obj, obj.Namespaces, certificate, useSmevTransform, references);
        }

        
        public static XmlElement ComputeSmev3Signature<T>(T obj, XmlSerializerNamespaces namespaces, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
            where T : class
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (certificate == null) throw new ArgumentNullException("certificate");
            var element = Allabex.SMEV.XML.Serialization.Serializer.SerializeToXmlElement(obj, namespaces);
            return ComputeSmev3Signature(element, certificate, useSmevTransform, references);
        }

        /// <summary>
        /// Вычисление подписи документа для смэв 3 формата
        /// </summary>
        /// <param name="element">Документ smev3, который нужно подписать. Обязательно должен содержать элемент с атрибутом wsu:Id равным переданному в references.</param>
        /// <param name="certificate">Сертификат для подписи</param>
        /// <param name="useSmevTransform">Использование трансформаций подписи из smev3 внутри xmldsig. Должно быть включено если работа производится с приложениями smev3</param>
        /// <param name="references">Идентификаторы элементов для подписи</param>
        /// <returns>Элемент подписи xmldsig</returns>
        /// <exception cref="ArgumentNullException">Если не переданы сертификат или сам элемент.</exception>
        public static XmlElement ComputeSmev3Signature(XmlElement element, X509Certificate2 certificate, bool useSmevTransform, params string[] references){
            if (element == null) throw new ArgumentNullException("element");
            if (certificate == null) throw new ArgumentNullException("certificate");
            if (element.OwnerDocument != null){
                element.OwnerDocument.PreserveWhitespace = true;
            }
            var singedXml = new SignedXml(element);
            return ComputeSmev3Signature(singedXml, certificate, useSmevTransform, references);
        }

        private static XmlElement ComputeSmev3Signature(SignedXml signedXml, X509Certificate2 certificate, bool useSmevTransform, params string[] references){
            if (signedXml == null) throw new ArgumentNullException("signedXml");
            if (certificate == null) throw new ArgumentNullException("certificate");
            var signAlgInfo = CryptoAlgManager.GetSignAlgInfo(certificate);
            SafeCanonicalizationMethodsAdd(signedXml, "urn://smev-gov-ru/xmldsig/transform");
            signedXml.SigningKey = GetLegacyPrivateKey(certificate);
            foreach (var reference in references){
                var signedInfoReference = new Reference(){Uri = "#" + reference, DigestMethod = signAlgInfo.DigestMethod};
                signedInfoReference.AddTransform(new XmlDsigExcC14NTransform());
                if (useSmevTransform){
                    signedInfoReference.AddTransform(new XmlDsigSmevTransform());
                }
                signedXml.AddReference(signedInfoReference);
            }

            var publicKeyInfo = new KeyInfo();
            publicKeyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = publicKeyInfo;

            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = signAlgInfo.SignatureMethod;
            signedXml.ComputeSignature();

            var elementReturned = signedXml.GetXml();

            return elementReturned;
        }

        private static void SafeCanonicalizationMethodsAdd(SignedXml signedXml, string method){
            if (signedXml.SafeCanonicalizationMethods.Contains(method)) return;
            signedXml.SafeCanonicalizationMethods.Add(method);
        }

        /// <summary>
        /// Checks subject xml document XML digital signatures. If any checks fails then raises <see cref="SignatureCheckException"/>. 
        /// If strict signatures verification requiered (checkCertificates = <c>true</c>) then checks subject certificates.<br/>
        /// Проверяет подписи в переданном XmlDOM на валидность. Если обнаружена не валидная подпись, то выбрасывает <see cref="SignatureCheckException"/>.<br/>
        /// Если требуется строгая проверка подписей (checkCertificates = <c>true</c>), то выполняется проверка подписанных сертификатов, помимо проверки самой подписи.
        /// </summary>
        /// <param name="xml">XmlDom to check signatures / Документ в котором надо проверить подписи</param>
        /// <param name="checkCertificates">
        /// <c>Optional</c> Check each signature's certificate is valid. Could be used in smev exchange / Необязательный параметр. Проверять ли действительность сертификатов для подписей. Можно использовать для обмена по смеву.
        /// </param>
        /// <exception cref="SignatureCheckException">
        /// If signature check failed / Если подписи не прошли проверку.
        /// </exception>
        /// <exception cref="CertificatesVerifyException">
        /// If <paramref name="checkCertificates"/> = <c>true</c> and signature has unverified certificate or invalid X509 chain verify state / Если <paramref name="checkCertificates"/> = <c>true</c> и подпись содержит неверифицированный сертификат или сертификат неверного состояния цепочки
        /// </exception>
        public static void CheckSignatures(string xml, bool checkCertificates){
            var document = new XmlDocument {PreserveWhitespace = true};
            document.LoadXml(xml);
            CheckSignatures(document, checkCertificates);
        }

        /// <summary>
        /// Checks subject xml document XML digital signatures. If any checks fails then raises <see cref="SignatureCheckException"/>. 
        /// If strict signatures verification requiered (checkCertificates = <c>true</c>) then checks subject certificates.<br/>
        /// Проверяет подписи в переданном XmlDOM на валидность. Если обнаружена не валидная подпись, то выбрасывает <see cref="SignatureCheckException"/>.<br/>
        /// Если требуется строгая проверка подписей (checkCertificates = <c>true</c>), то выполняется проверка подписанных сертификатов, помимо проверки самой подписи.
        /// </summary>
        /// <param name="document">XmlDom to check signatures / Документ в котором надо проверить подписи</param>
        /// <param name="checkCertificates">
        /// <c>Optional</c> Check each signature's certificate is valid. Could be used in smev exchange / Необязательный параметр. Проверять ли действительность сертификатов для подписей. Можно использовать для обмена по смеву.
        /// </param>
        /// <exception cref="SignatureCheckException">
        /// If signature check failed / Если подписи не прошли проверку.
        /// </exception>
        /// <exception cref="CertificatesVerifyException">
        /// If <paramref name="checkCertificates"/> = <c>true</c> and signature has unverified certificate or invalid X509 chain verify state / Если <paramref name="checkCertificates"/> = <c>true</c> и подпись содержит неверифицированный сертификат или сертификат неверного состояния цепочки
        /// </exception>
        public static void CheckSignatures(XmlDocument document, bool checkCertificates){
            List<X509Certificate2> certificates;
            if (!CheckSignatures(document, out certificates)){
                throw new SignatureCheckException();
            }
            if (checkCertificates){
                var invalidCertificates = certificates.Where(certificate => !certificate.Verify()).ToList();
                if (invalidCertificates.Count != 0){
                    throw new CertificatesVerifyException(invalidCertificates);
                }
            }
        }

        /// <summary>
        /// Checks subject xml document XML digital signatures. Returns <c>false</c> if signature(s) check fails. 
        /// Also returns list of certificates contained in subject xml document 
        /// even if signatures aren't valid<br/>
        /// <para>
        /// Returns list of certificates contained in subject document
        /// </para>
        /// Проверяет подписи в переданном в параметре Документе. Если проверка подписи прошло успешно, то возвращает <c>true</c>.
        /// <para>
        /// Функция всегда возвращает список сертификатов, содержащихся в переданном в параметре Документе, однако если проверка подписи не выполняется, то переданный документ может быть невалиден.
        /// </para>
        /// <para>* checking certificates using chain is <b>NOT</b> performing by this function</para>
        /// </summary>
        /// <param name="xml">XmlDom to check signatures / Документ для проверки подписей</param>
        /// <param name="certificates">Returns list of certificates contained in xml (even if signatures aren't valid)</param>
        /// <returns>Signatures are valid / Подписи валидны</returns>
        public static bool CheckSignatures(string xml, out List<X509Certificate2> certificates) {
            var document = new XmlDocument {PreserveWhitespace = true};
            document.LoadXml(xml);
            return CheckSignatures(document, out certificates);
        }

        /// <summary>
        /// Checks subject xml document XML digital signatures. Returns <c>false</c> if signature(s) check fails. 
        /// Also returns list of certificates contained in subject xml document 
        /// even if signatures aren't valid<br/>
        /// <para>
        /// Returns list of certificates contained in subject document
        /// </para>
        /// Проверяет подписи в переданном в параметре Документе. Если проверка подписи прошло успешно, то возвращает <c>true</c>.
        /// <para>
        /// Функция всегда возвращает список сертификатов, содержащихся в переданном в параметре Документе, однако если проверка подписи не выполняется, то переданный документ может быть невалиден.
        /// </para>
        /// <para>* checking certificates using chain is <b>NOT</b> performing by this function</para>
        /// </summary>
        /// <param name="document">XmlDom to check signatures / Документ для проверки подписей</param>
        /// <param name="certificates">Returns list of certificates contained in xml (even if signatures aren't valid)</param>
        /// <returns>Signatures are valid / Подписи валидны</returns>
        public static bool CheckSignatures(XmlDocument document, out List<X509Certificate2> certificates) {
            certificates = new List<X509Certificate2>();
            XmlDsigSmevTransform.AddAlgorithm();
            var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0){
                return false;
            }
            foreach (var signatureElement in signatures.Cast<XmlElement>()){
                var signedXml = new SignedXml(document);
                SafeCanonicalizationMethodsAdd(signedXml, "urn://smev-gov-ru/xmldsig/transform");
                signedXml.LoadXml(signatureElement);
                var subCertificates = signedXml.Signature.KeyInfo
                    .OfType<KeyInfoX509Data>()
                    .Where(data => data.Certificates != null && data.Certificates.Count != 0)
                    .SelectMany(data => data.Certificates.Cast<X509Certificate2>())
                    .ToList();
                certificates.AddRange(subCertificates);
                if (!signedXml.CheckSignature()){
                    return false;
                }
            }
            return true;
        }

        /// <param name="data">Document which will be signed / Документ, который надо подписать</param>
        /// <param name="certificate">Certificate for sign / Сертификат для подписи</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="data"/> is <c>null</c> or <paramref name="certificate"/> is <c>null</c></exception>
        /// <returns>Signature in PKCS7 encoding / Подпись PKCS7</returns>
        public static byte[] SignPKCS7Detached(byte[] data, X509Certificate2 certificate){
            if (data == null) throw new ArgumentNullException("data");
            if (certificate == null) throw new ArgumentNullException("certificate");

            var info = new ContentInfo(data);
            var signedCms = new SignedCms(info, true);
            var cmsSigner = new CmsSigner(certificate){IncludeOption = X509IncludeOption.EndCertOnly};
            signedCms.ComputeSignature(cmsSigner);

            var encodedMessage = signedCms.Encode();
            return encodedMessage;

        }

        public static System.Security.Cryptography.CryptographicException CheckSignatureSafe(byte[] data, byte[] sign){
            try{
                CheckSignature(data, sign);
                return null;
            }
            catch (System.Security.Cryptography.CryptographicException ex){
                return ex;
            }
        }

        /// <param name="data">
        /// Documnet which is already contains it's PKCS7 signature / Документ, в котором уже содержится его PKCS7 подпись
        /// </param>
        /// <exception cref="CryptographicException">
        /// <paramref name="sign"/> – The input was not a valid Cryptographic Message Syntax (CMS) message.<br/>
        /// – or –<br/>
        /// <paramref name="data"/> is not <c>null</c>, but the content does not match the value in the SignedCms.Detached property.
        /// </exception>
        public static void CheckSignature(byte[] data, byte[] sign){
            var info = new ContentInfo(data);
            var signedCms = new SignedCms(info, true);
            signedCms.Decode(sign);
            signedCms.CheckSignature(true);
        }

        /// <param name="data">
        /// Signed document / Подписанный документ
        /// </param>
        /// <exception cref="CryptographicException">
        /// <paramref name="sign"/> – The input was not a valid Cryptographic Message Syntax (CMS) message.<br/>
        /// – or –<br/>
        /// <paramref name="data"/> is not <c>null</c>, but the content does not match the value in the SignedCms.Detached property.
        /// </exception>
        public static SignedCms GetSignedCms(byte[] data, byte[] sign){
            var info = new ContentInfo(data);
            var signedCms = new SignedCms(info, true);
            signedCms.Decode(sign);
            return signedCms;
        }

        public static string ComputeHashB64(byte[] data, X509Certificate2 certificate){
            var signAlgInfo = CryptoAlgManager.GetSignAlgInfo(certificate);
            return ComputeHashB64(data, signAlgInfo.DigestMethod);
        }

        private static string ComputeHashB64(byte[] data, string hashName){
            byte[] hash = ComputeHash(data, hashName);
            return Convert.ToBase64String(hash);
        }

        private static byte[] ComputeHash(byte[] data, string hashName){
            using (var digest = System.Security.Cryptography.HashAlgorithm.Create(hashName)){
                if (digest == null){
                    throw new Exception("Не найдена реализация алгоритма хеширования \"" + hashName + "\"");
                }
                return digest.ComputeHash(data);
            }
        }
    }
}
