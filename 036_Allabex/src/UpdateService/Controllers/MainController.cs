/*
 * Exposes an update-distribution HTTP API in which each action is reachable under both an "api/"
 * route and an "updateservice.ashx/" route. Actions validate their string arguments through
 * UpdateValidator, hand the work to the injected IUpdateService, and either serialize the result
 * as JSON or stream it as a file. The validation helpers take arguments by ref, so any value the
 * validator rewrites is the one passed to the service. Exceptions thrown by actions become a 500
 * plain-text response in OnActionExecuted. VersionPackageResult writes a zip of a whole version
 * straight into the response body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.StaticFiles;

namespace Allabex.UpdateService.Controllers {
    /// <summary>
    /// Actions marked [ApiAccess] are kept apart from the root page, login, logout, server time and
    /// version actions, which carry no such attribute.
    /// </summary>
    public class UpdateController : Controller {
        /// <summary>
        /// Set once by the constructor, which rejects null, so the actions use it without null
        /// checks.
        /// </summary>
        private IUpdateService _service;

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetAppNames")]
        [Route("updateservice.ashx/GetAppNames")]
        [ApiAccess]
        public ActionResult GetAppNames() {
            List<string> list = _service.GetAppNames();

            return Json(list);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetApplications")]
        [Route("updateservice.ashx/GetApplications")]
        [ApiAccess]
        public ActionResult GetApplications() {
            // Each application is projected through ToJSO before serialization, so the JSON holds
            // those projections rather than the service objects themselves.
            var list = _service.GetApplications().Select(o => o.ToJSO()).ToList();

            return Json(list);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetAppInfo")]
        [Route("updateservice.ashx/GetAppInfo")]
        [ApiAccess]
        public ActionResult GetAppInfo(string appName) {
            Exception error;

            // CheckAppName may rewrite appName in place. On failure, the validator's exception
            // message becomes the 400 body and the service is never called.
            if(!CheckAppName(ref appName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            var obj = _service.GetAppInfo(appName).ToJSO();

            return Json(obj);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetAppImage")]
        [Route("updateservice.ashx/GetAppImage")]
        [ApiAccess]
        public ActionResult GetAppImage(string appName) {
            Exception error;

            if(!CheckAppName(ref appName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            var imageStream = _service.GetAppImage(appName);

            if(imageStream != null) {
                // The content type is looked up from the extension of the stream's Name, so a name
                // ending in .png maps to image/png. An extension the provider does not know falls
                // back to a generic binary type.
                FileExtensionContentTypeProvider provider = new FileExtensionContentTypeProvider();

                if(!provider.TryGetContentType(imageStream.Name, out string contentType))
                    contentType = "application/octet-stream";    //	https://tools.ietf.org/html/rfc2046

                return File(imageStream, contentType);
            } else
                return NotFound(appName);
        }

        public UpdateController(IUpdateService service) {
            if(service == null)
                throw new ArgumentNullException(nameof(service));

            _service = service;
        }

        /// <summary>
        /// Runs after every action of this controller. An exception from the action is logged with
        /// the HTTP method and path, then replaced by a plain-text 500 result. Setting
        /// ExceptionHandled stops the exception from propagating further.
        /// </summary>
        public override void OnActionExecuted(ActionExecutedContext context) {
            if(context.Exception != null) {
                var request = context.HttpContext.Request;

                LogError($"Http-{request.Method}: {request.Path}", context.Exception);

                // With DebugEnabled the body is the full ToString, including the stack trace;
                // otherwise only the Message is sent.
                string message = _service.Settings.DebugEnabled ? context.Exception.ToString() : context.Exception.Message;

                context.Result = new HttpStatusResult(HttpStatusCode.InternalServerError, message) { ContentType = "text/plain" };
                context.ExceptionHandled = true;
            }

            base.OnActionExecuted(context);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get)]
        [Route("/")]
        [Route("/updateservice.ashx")]
        public ActionResult DefaultPage() {
            string version = _service.GetServiceVersion();
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Контосо Сервис обновлений, версия: {0}", version).AppendLine();

            // UTF-8 is set explicitly because the banner text contains non-ASCII characters.
            return Content(sb.ToString(), "text/plain; charset=utf-8", Encoding.UTF8);
        }

        [AcceptVerbs(WebRequestMethods.Http.Post)]
        [Route("api/Login")]
        [Route("updateservice.ashx/Login")]
        public async Task<IActionResult> Login(string userName, string password) {
            // When authorization is not required, Login returns 200 without checking anything or
            // issuing a cookie.
            if(_service.Settings.AuthorizationRequired) {
                // Null inputs become empty strings, so the Equals call below cannot throw on a
                // missing userName.
                userName = userName ?? "";
                password = password ?? "";

                // The user name is compared ignoring case, while the password must match exactly.
                if(userName.Equals(_service.Settings.AuthorizationCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) && password == _service.Settings.AuthorizationCredentials.Password) {
                    var claims = new[] { new Claim(ClaimTypes.Name, userName) };
                    var identity = new ClaimsIdentity(claims, "Cookies");

                    // IsPersistent makes the authentication cookie outlive the browser session
                    // instead of being a session cookie.
                    var authProperties = new AuthenticationProperties() {
                        IsPersistent = true
                    };

                    // The scheme name "Cookies" must match the one Logout signs out of.
                    await HttpContext.SignInAsync("Cookies", new ClaimsPrincipal(identity), authProperties);

                    return Ok();
                } else
                    return new HttpStatusResult(HttpStatusCode.Forbidden, "Invalid UserName or Password.");
            }

            return Ok();
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/Logout")]
        [Route("updateservice.ashx/Logout")]
        public async Task<IActionResult> Logout() {
            // Returns 200 even when no one was signed in.
            await HttpContext.SignOutAsync("Cookies");

            return Ok();
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetServerDateTime")]
        [Route("updateservice.ashx/GetServerDateTime")]
        public ActionResult GetServerDateTime() {
            var time = _service.GetServerDateTime();

            return Json(time);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetServiceVersion")]
        [Route("updateservice.ashx/GetServiceVersion")]
        public ActionResult GetServiceVersion() {
            string version = _service.GetServiceVersion();

            return Json(version);
        }

        [AcceptVerbs(WebRequestMethods.Http.Post)]
        [Route("api/UpdateBegin")]
        [Route("updateservice.ashx/UpdateBegin")]
        [ApiAccess]
        public ActionResult UpdateBegin(string appName, string version) {
            Exception error;

            // Short-circuit evaluation stops at the first failing check, so error holds that
            // check's exception. A valid appName with a bad version therefore reports the version
            // error.
            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // Only locks here; the matching UnlockFiles call for the same appName and version is
            // made by UpdateEnd, the only action in this controller that issues it.
            _service.LockFiles(appName, version);

            return Ok();
        }

        [AcceptVerbs(WebRequestMethods.Http.Post)]
        [Route("api/UpdateEnd")]
        [Route("updateservice.ashx/UpdateEnd")]
        [ApiAccess]
        public ActionResult UpdateEnd(string appName, string version) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            _service.UnlockFiles(appName, version);

            return Ok();
        }

        /// <summary>
        /// These logging helpers forward to the service unchanged.
        /// </summary>
        private void LogTrace(string text) {
            _service.LogTrace(text);
        }

        private void LogInfo(string text) {
            _service.LogInfo(text);
        }

        private void LogError(Exception error) {
            _service.LogError(error);
        }

        private void LogError(string text, Exception error) {
            _service.LogError(text, error);
        }

        /// <summary>
        /// These are thin wrappers over UpdateValidator. The ref parameter lets the validator
        /// replace the caller's value, which the action then passes on to the service.
        /// </summary>
        private bool CheckAppName(ref string appName, out Exception error) {
            return UpdateValidator.ValidateAppName(ref appName, out error);
        }

        private bool CheckVersion(ref string version, out Exception error) {
            return UpdateValidator.ValidateVersion(ref version, out error);
        }

        private bool CheckFileName(ref string fileName, out Exception error) {
            return UpdateValidator.ValidateFileName(ref fileName, out error);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetFileNames")]
        [Route("updateservice.ashx/GetFileNames")]
        [ApiAccess]
        public ActionResult GetFileNames(string appName, string version) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            var list = _service.GetFileNames(appName, version);

            return Json(list);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetFiles")]
        [Route("updateservice.ashx/GetFiles")]
        [ApiAccess]
        public async Task<ActionResult> GetFiles(string appName, string version, bool? calcChecksum) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // A missing calcChecksum counts as false. The files are fetched asynchronously, then
            // each is projected through ToJSO.
            var files = await _service.GetFilesAsync(appName, version, calcChecksum ?? false);

            var jso = files.Select(o => o.ToJSO()).ToList();

            return Json(jso);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetFileInfo")]
        [Route("updateservice.ashx/GetFileInfo")]
        [ApiAccess]
        public ActionResult GetFileInfo(string appName, string version, string fileName, bool? calcChecksum) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error) || !CheckFileName(ref fileName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // The three checks run in order: appName, then version, then fileName. The first
            // failure decides the error message.
            var file = _service.GetFileInfo(appName, version, fileName, calcChecksum ?? false).ToJSO();

            return Json(file);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/DownloadFile")]
        [Route("updateservice.ashx/DownloadFile")]
        [ApiAccess]
        public ActionResult DownloadFile(string appName, string version, string fileName, bool? zip) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error) || !CheckFileName(ref fileName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // When the client sends no zip flag, compression follows the Accept-Encoding header.
            // For example, "gzip, deflate" contains "gzip", so zip becomes true. An absent header
            // is treated as empty and gives false, and the match is case-sensitive, so "GZIP" also
            // gives false.
            if(!zip.HasValue) {
                string acceptEncoding = Request.Headers["Accept-Encoding"];
                zip = (acceptEncoding ?? "").Contains("gzip");
            }

            return new DownloadFileResult(_service, appName, version, fileName, zip.Value);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/DownloadFilePart")]
        [Route("updateservice.ashx/DownloadFilePart")]
        [ApiAccess]
        public ActionResult DownloadFilePart(string appName, string version, string fileName, long beginByte, long endByte) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error) || !CheckFileName(ref fileName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // A missing beginByte or endByte binds as 0. The bounds go to FilePartResult without
            // any checks in this action.
            return new FilePartResult(_service, appName, version, fileName, beginByte, endByte);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetVersionNames")]
        [Route("updateservice.ashx/GetVersionNames")]
        [ApiAccess]
        public ActionResult GetVersionNames(string appName) {
            Exception error;

            if(!CheckAppName(ref appName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // Both version-listing actions pass false as the second argument to the service.
            var list = _service.GetVersionNames(appName, false);

            return Json(list);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetVersions")]
        [Route("updateservice.ashx/GetVersions")]
        [ApiAccess]
        public ActionResult GetVersions(string appName) {
            Exception error;

            if(!CheckAppName(ref appName, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            var jso = _service.GetVersions(appName, false)
                .Select(o => o.ToJSO())
                .ToList();

            return Json(jso);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/GetVersionInfo")]
        [Route("updateservice.ashx/GetVersionInfo")]
        [ApiAccess]
        public ActionResult GetVersionInfo(string appName, string version) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            var jso = _service.GetVersionInfo(appName, version).ToJSO();

            return Json(jso);
        }

        [AcceptVerbs(WebRequestMethods.Http.Get, WebRequestMethods.Http.Post)]
        [Route("api/DownloadVersion")]
        [Route("updateservice.ashx/DownloadVersion")]
        [ApiAccess]
        public ActionResult DownloadVersion(string appName, string version) {
            Exception error;

            if(!CheckAppName(ref appName, out error) || !CheckVersion(ref version, out error))
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);

            // Nothing is read here; the package is produced only when the framework executes the
            // returned result.
            return new VersionPackageResult(_service, appName, version);
        }
    }

    /// <summary>
    /// Streams a version package as an attachment. The service writes directly into the response
    /// body and returns a bool saying whether the version was found.
    /// </summary>
    public sealed class VersionPackageResult : FileResult {
        private IUpdateService _service;
        private string _appName;
        private string _version;

        public VersionPackageResult(IUpdateService service, string appName, string version)
            : base("application/zip") {
            _service = service;
            _appName = appName;
            _version = version;

            // For example, appName MyApp and version 1.2 give MyApp_1.2.zip.
            FileDownloadName = string.Format("{0}_{1}.zip", appName, version);
        }

        public override void ExecuteResult(Microsoft.AspNetCore.Mvc.ActionContext context) {
            var response = context.HttpContext.Response;

            // Headers are set before the service writes, because they must precede any body bytes.
            response.Headers.Add("Content-Disposition", new[] { "attachment; filename=" + FileDownloadName });
            response.ContentType = ContentType;

            // On false, the headers set above are cleared and replaced by a 404 text response.
            // This only works while the response has not started, that is, before anything has
            // been written to the body.
            if(!_service.GetVersionPackage(_appName, _version, response.Body)) {
                response.Headers.Clear();
                response.ContentType = "text/plain";
                // The escaped braces {{ and }} put literal braces around the version, so MyApp and
                // 1.2 give: Application "MyApp" version {1.2} not found.
                response.StatusCode = (int)HttpStatusCode.NotFound;
                // The write is waited for, so the method returns only after the message is fully
                // written.
                response.WriteAsync(string.Format("Application \"{0}\" version {{{1}}} not found.", _appName, _version)).GetAwaiter().GetResult();
            }
        }
    }
}
