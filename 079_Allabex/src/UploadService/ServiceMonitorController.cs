/*
 * Exposes two HTTP endpoints, each accepting GET or POST, that report the state of the injected
 * upload service as UTF-8 plain text. Both ask the service for its version. The monitor endpoint
 * also reads the configured storage type. Any exception raised along the way turns its reply into
 * a 500 status that carries the exception text.
 */
using Allabex.UploadService.MVC;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using System.Text;

namespace Allabex.UploadService
{
    /// <summary>
    /// Контроллер для сервиса мониторинга рабочего состояния.
    /// </summary>
    public class ServiceMonitorController : Controller
    {
        /// <summary>
        /// Set once by the constructor and used by both actions.
        /// </summary>
        private IUploadService service;

        /// <summary>
        /// Контроллер.
        /// </summary>
        /// <param name="service">Сервис загрузки данных.</param>
        public ServiceMonitorController(IUploadService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Получение версии сервиса.
        /// </summary>
        [AcceptVerbs("GET", "POST")]
        [Route("sm.ashx/GetServiceVersion")]
        public ActionResult GetServiceVersion()
        {
            string version = service.GetServiceVersion();
            return Content(version, "text/plain; charset=utf-8");
        }

        /// <summary>
        /// Мониторинг выполнения сервиса.
        /// </summary>
        [AcceptVerbs("GET", "POST")]
        [Route("sm.ashx")]
        public ActionResult ProcessRequest()
        {
            StringBuilder resultMsg = new StringBuilder();
            try
            {
                string version = service.GetServiceVersion();
                resultMsg.Append("Примерсофт Сервис оправдательных документов");
                resultMsg.AppendFormat(", версия: {0}", version).AppendLine();
                // Reading the configuration here means a settings failure ends up in the catch
                // below instead of being reported as normal operation.
                StorageType storageType = service.Config.ConfigFileSettings.StorageType;
                resultMsg.AppendLine("Сервис работает в штатном режиме.");
                return Content(resultMsg.ToString(), "text/plain; charset=utf-8");
            }
            catch (Exception ex)
            {
                resultMsg.AppendLine("Ошибка мониторинга сервиса.");
                resultMsg.AppendLine(ex.ToString());
                // The body holds the failure line followed by the full exception text, including
                // its stack trace.
                return new HttpStatusResult(HttpStatusCode.InternalServerError, resultMsg.ToString());
            }
        }
    }
}
