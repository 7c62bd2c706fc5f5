using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct
{
    /// <summary>
    /// Базовый класс тела сообщения СМЭВ
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class BodyBase
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string SmevVersion;

        /// <summary>
        /// Имя метода
        /// </summary>
        public string MethodName;

        /// <summary>
        /// Пространство имен
        /// </summary>
        public string Namespace;

        /// <summary>
        /// Установка системного сертификата субъекта РФ
        /// </summary>
        /// <param name="certificate"></param>
        public abstract void SetSystemCertificate(X509Certificate2 certificate);

        /// <summary>
        /// Получение номеров запроса и ответа
        /// </summary>
        public abstract AdapterOperationResult GetNum(out string responseNum, out string requestNum);

        /// <summary>
        /// Получение статуса ответа
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public abstract AdapterOperationResult GetStatus(out string status);

        /// <summary>
        /// Получение текста ответа (+ автоматическое добавление номера запроса в сообщение)
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public abstract AdapterOperationResult GetResponse(out string response);

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public virtual XmlDocument GetXml()
        {
            // PreserveWhitespace is set only here. Whitespace inside the body must survive,
            // because the signature digest covers it.
            var xmlDocument = new XmlDocument { PreserveWhitespace = true };
            // The "S" prefix is bound to the SOAP envelope namespace. Child content relies on that
            // namespace, not on the prefix.
            xmlDocument.LoadXml(String.Format("<S:Body xmlns:S=\"{0}\"></S:Body>", Namespaces.SoapNameSpace));

            return xmlDocument;
        }
    }
}
