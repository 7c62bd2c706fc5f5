using System;
using System.Net;
using Allabex.Core.Logging;
using Allabex.SMU.WS.SOAP;

namespace Allabex.SMU.DomainObjects.WS
{
    /// <summary>
    /// Helper для отправки SOAP-запросов через SoapRequest.
    /// </summary>
    public static class SoapRequestHelper
    {
        /// <summary>
        /// Отправляет SOAP-запрос через SoapRequest.
        /// </summary>
        /// <param name="uri">Месторасположение WEB-сервиса.</param>
        /// <param name="proxy">WEB-прокси.</param>
        /// <param name="operationName">Имя операции.</param>
        /// <param name="soapEnvelope">XML-запрос.</param>
        /// <returns>XML-ответ.</returns>
        public static string Request(string uri, IWebProxy proxy, string operationName, string soapEnvelope)
        {
            // LogRequest is passed as the callback that runs after each exchange.
            return SoapHelper.SoapRequest(uri, proxy, operationName, soapEnvelope, LogRequest);
        }

        /// <summary>
        /// Выполняется после отправки и получения запроса.
        /// </summary>
        /// <param name="requestInfo">Информация о отправленном запросе.</param>
        public static void LogRequest(SoapRequestInfo requestInfo)
        {
            // Each exchange gets its own logger, and therefore its own Guid-named folder.
            var log = new SessionLogger(Loggers.LogDirectory);

            // MTOM exchanges are logged as binary, and a null payload becomes an empty file.
            if (requestInfo.MTOM)
                log.Request("Отправляемый запрос", requestInfo.Request);
            else
                log.Request("Отправляемый запрос", requestInfo.RequestString, requestInfo.RequestEncoding);

            // Logged between the request and the response, so the error appears in that order in
            // the log file.
            if (string.IsNullOrEmpty(requestInfo.ResponseString) && requestInfo.Exception != null)
            {
                log.Error("Ошибка при отправке запроса", requestInfo.Exception);
            }

            if (requestInfo.MTOM)
                log.Response("Принятый ответ", requestInfo.Response);
            else
                log.Response("Принятый ответ", requestInfo.ResponseString, requestInfo.ResponseEncoding);

            // Saved without compression, so the folder stays on disk. SaveEnable is not checked.
            log.Save(Loggers.Main, false);
        }
    }
}
