/*
 * Serves monitoring endpoints under sm.ashx. One returns the bare service version as plain text;
 * the other returns a status banner, or a 500 containing the exception text when anything fails.
 * The status check passes only when the configured storage type is FileSystem.
 */
using System;
using System.Net;
using System.Text;
using Allabex.UpdateService.Configuration;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.UpdateService.Controllers {
    public class ServiceMonitorController : Controller {
        /// <summary>
        /// Stored without a null check, so a null service fails on first use; in ProcessRequest
        /// that failure lands in the catch.
        /// </summary>
        private IUpdateService service;

        public ServiceMonitorController(IUpdateService service) {
            this.service = service;
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("sm.ashx/GetServiceVersion")]
        public ActionResult GetServiceVersion() {
            string version = service.GetServiceVersion();
            return Content(version, "text/plain; charset=utf-8");
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("/sm.ashx")]
        public ActionResult ProcessRequest() {
            StringBuilder sb = new StringBuilder();

            try {
                string version = service.GetServiceVersion();

                sb.Append("Контосо Сервис обновлений");
                sb.AppendFormat(", версия: {0}", version).AppendLine();

                // Any storage type other than FileSystem throws NotSupportedException, so the
                // catch below reports it as a monitoring error.
                switch(service.Config.ConfigFileSettings.StorageType) {
                    case StorageType.FileSystem:
                        break;
                    default:
                        throw new NotSupportedException();
                }

                sb.AppendLine("Сервис работает в штатном режиме.");

                return Content(sb.ToString(), "text/plain; charset=utf-8");
            } catch(Exception error) {
                // The banner already appended to sb is kept, so the error body starts with
                // whatever text was written before the failure.
                sb.AppendLine("Ошибка мониторинга сервиса.");
                sb.AppendLine(error.ToString());

                return new HttpStatusResult(HttpStatusCode.InternalServerError, sb.ToString());
            }
        }
    }
}
