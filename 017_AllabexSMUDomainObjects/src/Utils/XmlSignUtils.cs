using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>
    /// Содержит утилиты для вычичления цифровой подписи xml.
    /// </summary>
    public static class XmlSignUtils
    {
        /// <summary>
        /// Вычисляет цифровую подпись по алгоритму СМЭВ 3 для Xml, начиная с указанных тегов.
        /// </summary>
        public static XmlElement ComputeSmev3Signature(XmlDocument xmlDocument, X509Certificate2 certificate, params string[] references)
        {
            return ComputeSmev3Signature(xmlDocument, certificate, true, references);
        }

        /// <summary>
        /// Вычисляет цифровую подпись по алгоритму СМЭВ 3 для Xml, начиная с указанных тегов.
        /// </summary>
        public static XmlElement ComputeSmev3Signature(XmlDocument xmlDocument, X509Certificate2 certificate, bool useSmevTransform, params string[] references)
        {
            xmlDocument.PreserveWhitespace = true;

            // Создание Signature согласно СМЭВ 3.0.0

            var signedXml = new SignedXml(xmlDocument)
            {
                SigningKey = certificate.PrivateKey
            };

            // для каждого референса добавляем преобразования XmlDsigExcC14NTransform и XmlDsigSmevTransform
            // Ссылка должна начинаться с символа решетки и содержать точно такой же Id, как у тега, на который нужно навесить подпись.
            foreach (string reference in references)
            {
                var refsig = new Reference
                {
                    Uri = "#" + reference,                              // указатель откуда брать id - текущий документ
                    DigestMethod = "http://www.w3.org/2001/04/xmldsig-more#gostr3411"
                };

                // эксклюзивная канонализация
                var excC14N = new XmlDsigExcC14NTransform();
                refsig.AddTransform(excC14N);

                // преобразование для СМЭВ версия 3.0.0
                if (useSmevTransform)
                {
                    var smev = new XmlDsigSmevTransform();
                    refsig.AddTransform(smev);
                }

                signedXml.AddReference(refsig);
            }

            var keyInfo = new KeyInfo();  // секция обязательна
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;

            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/2001/10/xml-exc-c14n#";
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";

            signedXml.ComputeSignature();

            return signedXml.GetXml();
        }


        /// <summary>
        /// Проверяет ЭЦП Xml-документа.
        /// </summary>
        public static bool CheckXmlSignature(XmlDocument xmlDocument)
        {
            var signatures = xmlDocument.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");

            if (signatures.Count == 0)
                return false;

            for (int i = 0; i < signatures.Count; i++)
            {
                var signedXml = new SignedXml(xmlDocument);    // очень важно документ тоже передать!
                signedXml.LoadXml((XmlElement)signatures[i]);

                if (!signedXml.CheckSignature())
                    return false;
            }

            return true;
        }
    }
}
