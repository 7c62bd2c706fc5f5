/*
 * MVC controller that exposes the update service over HTTP. Each action delegates to an
 * UpdateService, which is the default instance when none is passed in. Results come back as JSON,
 * through ObjectConverter.ToJSO for domain objects, or as image and file-stream results. Most data
 * actions carry ApiAccess and accept both GET and POST. Login and Logout set or clear a Forms
 * authentication cookie, checking the credentials from configuration when authorization is
 * required. OnException logs the request and replaces the exception with a 500 text response;
 * every log call goes through the service.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Allabex.UpdateService.Configuration;
using Allabex.UpdateService.Logging;

using JSO = Allabex.UpdateService.JSO;
using AppFileInfo = Allabex.UpdateService.JSO.AppFileInfo;
using ImageStream = Allabex.UpdateService.Adapters.ImageStream;
using Allabex.UpdateService.MVC;

namespace Allabex.UpdateService.MVC.Controllers
{
    public class UpdateController : AsyncMvcControllerBase
    {
        /// <summary>
        /// Set once by the constructor, which rejects null.
        /// </summary>
        private UpdateService service;

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult GetVersionNames(string appName)
        {
            var list = this.service.GetVersionNames(appName, false);
            // AllowGet is needed because MVC's Json result otherwise throws when answering a GET
            // request.
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult GetVersions(string appName)
        {
            var list = this.service.GetVersions(appName, false)
                .Select(o => ObjectConverter.ToJSO(o)).ToList();
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult GetVersionInfo(string appName, string version)
        {
            var o = ObjectConverter.ToJSO(this.service.GetVersionInfo(appName, version));
            return Json(o, JsonRequestBehavior.AllowGet);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult DownloadVersion(string appName, string version)
        {
            // The result only captures its arguments. The service reads the package when MVC
            // executes the result.
            return new VersionPackageResult(service, appName, version);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult GetAppNames()
        {
            var list = this.service.GetAppNames();
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult GetApplications()
        {
            var list = this.service.GetApplications()
                .Select(o => ObjectConverter.ToJSO(o)).ToList();
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult GetAppInfo(string appName)
        {
            var o = ObjectConverter.ToJSO(this.service.GetAppInfo(appName));
            return Json(o, JsonRequestBehavior.AllowGet);
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult GetAppImage(string appName)
        {
            ImageStream imageStream = this.service.GetAppImage(appName);
            // When there is no image, the action returns null, which MVC treats as an empty result
            // and answers with an empty 200 response.
            if (imageStream != null)
                return new ImageResult(imageStream);
            else
                return null;
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult GetFileNames(string appName, string version)
        {
            var list = this.service.GetFileNames(appName, version);
            return Json(list, JsonRequestBehavior.AllowGet);
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult GetFiles(string appName, string version, bool? calcChecksum)
        {
            // A missing calcChecksum is treated as false.
            var list = service.GetFiles(appName, version, calcChecksum ?? false)
                .Select(o => ObjectConverter.ToJSO(o)).ToList();
            // Json.NET with IsoDateTimeConverter writes dates as ISO 8601 strings, not in MVC's
            // "/Date(...)/" form.
            var result = new JsonNetResult(list, new Newtonsoft.Json.Converters.IsoDateTimeConverter());
            result.JsonRequestBehavior = JsonRequestBehavior.DenyGet;
            return result;
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult GetFileInfo(string appName, string version, string fileName, bool? calcChecksum)
        {
            var o = ObjectConverter.ToJSO(service.GetFileInfo(appName, version, fileName, calcChecksum ?? false));
            return Json(o, JsonRequestBehavior.AllowGet);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        public ActionResult DownloadFile(string appName, string version, string fileName, bool? zip)
        {
            // If zip is not given, it is chosen from Accept-Encoding. For example, "gzip, deflate"
            // lower-cases and contains "gzip", so zip is true. A missing header becomes "", so zip
            // is false. An explicit zip value always wins.
            string encoding = (Request.Headers["Accept-Encoding"] ?? "").ToLower();
            if (!zip.HasValue)
                zip = encoding.Contains("gzip");

            return new DownloadFileResult(service, appName, version, fileName, zip.Value);
        }

        [AcceptVerbs(HttpVerbs.Post | HttpVerbs.Get)]
        [ApiAccess]
        public ActionResult DownloadFilePart(string appName, string version, string fileName, long beginByte, long endByte)
        {
            // The byte range is passed to FilePartResult unchanged, without any check here.
            return new FilePartResult(service, appName, version, fileName, beginByte, endByte);
        }

        /// <summary>
        /// ProcessRequest uses this value as the route name, so it must match the name the route
        /// was registered under.
        /// </summary>
        public static string ControllerName
        {
            get { return "Update"; }
        }

        public static string DefaultActionName
        {
            get { return "DefaultPage"; }
        }

        /// <summary>
        /// The parameterless constructor lets MVC's default controller factory create the
        /// controller.
        /// </summary>
        public UpdateController()
            : this(UpdateService.DefaultInstance)
        { }

        public UpdateController(UpdateService service)
        {
            if (service == null)
                throw new ArgumentNullException("service");

            this.service = service;
        }

        private IConfigFileSettings Settings
        {
            get { return this.service.Settings; }
        }

        protected override string GetControllerName()
        {
            return UpdateController.ControllerName;
        }

        protected override void OnException(ExceptionContext errorContext)
        {
            var request = errorContext.HttpContext.Request;
            // The log line looks like "Http-POST: /Update/GetFiles", followed by the exception.
            this.LogError(string.Format("Http-{0}: {1}", request.HttpMethod, request.RawUrl), errorContext.Exception);

            string content;
            // With DebugEnabled, clients receive the full exception text including the stack
            // trace. Otherwise they receive only the message.
            if (Settings.DebugEnabled)
                content = errorContext.Exception.ToString();
            else
                content = errorContext.Exception.Message;
            var result = new HttpStatusResult(HttpStatusCode.InternalServerError, content);
            result.ContentType = "text/plain";
            result.ContentEncoding = Encoding.UTF8;
            errorContext.Result = result;
            // Marking the exception as handled stops MVC from passing it on to ASP.NET's error
            // handling, so the 500 result above is sent instead.
            errorContext.ExceptionHandled = true;
            base.OnException(errorContext);
        }

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult DefaultPage()
        {
            string serviceVersion = this.service.GetServiceVersion();

            StringBuilder html = new StringBuilder();
            html.AppendFormat("Примерсофт Сервис обновлений, версия: {0}", serviceVersion).AppendLine();

            return this.Content(html.ToString(), "text/plain; charset=utf-8", Encoding.UTF8);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Login(string userName, string password)
        {
            userName = userName ?? "";
            password = password ?? "";
            // When authorization is not required, any user name and password pass, no cookie is
            // set, and an empty response is returned.
            if (Settings.AuthorizationRequired)
            {
                // The user name is compared ignoring case, while the password must match exactly.
                // Null inputs were turned into "" above.
                if (userName.Equals(Settings.AuthorizationCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                    password == Settings.AuthorizationCredentials.Password)
                {
                    // false makes it a session cookie that does not persist.
                    FormsAuthentication.SetAuthCookie(userName, false);
                }
                else
                {
                    // A failed attempt also clears any existing authentication cookie before the
                    // 403 is returned.
                    FormsAuthentication.SignOut();
                    return new HttpStatusResult(HttpStatusCode.Forbidden, "Invalid UserName or Password.");
                }
            }
            return null; 
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            return null; 
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public ActionResult GetServerDateTime()
        {
            DateTime date = this.service.GetServerDateTime();
            // The server time is returned as an ISO 8601 string through Json.NET.
            return new JsonNetResult(date, new Newtonsoft.Json.Converters.IsoDateTimeConverter());
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public ActionResult GetServiceVersion()
        {
            string version = this.service.GetServiceVersion();
            return Json(version, JsonRequestBehavior.AllowGet);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ApiAccess]
        public void UpdateBegin(string appName, string version)
        {
            this.service.LockFiles(appName, version);
        }

        [ApiAccess]
        [AcceptVerbs(HttpVerbs.Post)]
        public void UpdateEnd(string appName, string version)
        {
            this.service.UnlockFiles(appName, version);
        }

        private void LogTrace(string text)
        {
            this.service.LogTrace(text);
        }

        private void LogInfo(string text)
        {
            this.service.LogInfo(text);
        }

        private void LogError(Exception error)
        {
            this.service.LogError(error);
        }

        private void LogError(string text, Exception error)
        {
            this.service.LogError(text, error);
        }
    }
}
