/*
 * An ASP.NET Core MVC controller that exposes an upload service over HTTP, with every action
 * reachable under both an "api/" route and a "uploadservice.ashx/" route. Each action first
 * validates its query arguments through the private Check* helpers, which return a 400 with the
 * validator's message on failure. It then maps request data into service-layer objects through
 * ObjectConverter or CredentialInfo, calls the injected IUploadService, and serialises the result
 * as JSON. Login and Logout manage a cookie sign-in. Uncaught exceptions from any action are
 * turned into a plain-text 500 by the OnActionExecuted override.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Mime;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Allabex.CryptoModule.Lib;
using Allabex.UploadService.Configuration;
using Allabex.UploadService.JSO;
using Allabex.UploadWebService;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Primitives;

namespace Allabex.UploadService.MVC
{
    public class UploadController: Controller
    {
        private readonly IUploadService service;

        public UploadController(IUploadService service )
        {
            // Registering the code-pages provider lets the Encoding.GetEncoding calls in the
            // JSON-body actions resolve legacy single-byte and code-page charsets named in a
            // Content-Type header, which .NET Core does not resolve by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            this.service = service;
        }

        /// <summary>
        /// Configuration is read through the service on each access rather than cached here, so
        /// every check sees whatever the service currently returns.
        /// </summary>
        private IConfigFileSettings Settings =>
            service.Settings;

        public override void OnActionExecuted(ActionExecutedContext context)
        {
            // The override runs after each action; a non-null Exception means the action threw.
            // Examples are a JSON parse failure in the signature actions or an unknown charset
            // name passed to Encoding.GetEncoding.
            if (context.Exception != null)
            {
                var req = context.HttpContext.Request;
                LogError($"Http-{req.Method}: {req.Path}", context.Exception);

                // With DebugEnabled the client receives the full exception text, including the
                // stack trace. Otherwise it gets only a fixed message pointing to the server log,
                // where the details were written just above.
                var text = Settings.DebugEnabled
                    ? context.Exception.ToString()
                    : "Произошла ошибка. Подробности в логе на сервере.";

                var result = new HttpStatusResult(HttpStatusCode.InternalServerError, text)
                {
                    ContentType = "text/plain"
                };

                context.Result = result;
                // Marking the exception handled makes MVC use the 500 result set here instead of
                // rethrowing the exception to the rest of the pipeline.
                context.ExceptionHandled = true;
            }

            base.OnActionExecuted(context);
        }

        [AcceptVerbs("POST")]
        [Route("api/Login"), Route("uploadservice.ashx/Login")]
        public IActionResult Login(string userName, string password)
        {
            // When authorization is not required, no identity is signed in and the method falls
            // through to the redirect or empty 200. Nulls are replaced with empty strings so the
            // comparisons below cannot throw on a missing form field.
            if (Settings.AuthorizationRequired)
            {
                userName ??= "";
                password ??= "";

                var credential = Settings.AuthorizationCredentials;
                
                var config_userName = credential.UserName ?? "";
                var config_password = credential.Password ?? "";

                // The user name match ignores case under invariant culture, so "Admin" matches a
                // configured "admin". The password is verified only by
                // PasswordHelper.CheckPassword against the settings.
                if (userName.Equals(config_userName, StringComparison.InvariantCultureIgnoreCase)
                    && PasswordHelper.CheckPassword(password, Settings))
                {
                    // The claim type string is the standard name claim URI, so the signed-in
                    // identity's Name resolves to the supplied user name.
                    var claims = new[]
                    {
                        new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userName),
                    };

                    var ci = new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme);

                    // IsPersistent asks the cookie handler for a cookie that survives browser
                    // restarts rather than a session-only cookie.
                    var authProperties = new AuthenticationProperties
                    {
                        IsPersistent = true,
                    };

                    var principle = new ClaimsPrincipal(ci);
                    // SignInAsync is awaited synchronously because this action is not async; the
                    // auth cookie is written onto the current response before it is returned.
                    HttpContext.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, principle, authProperties).GetAwaiter().GetResult();
                }
                else
                {
                    // A mismatch on either the name or the password gives the same 403 text, so
                    // the response does not reveal which of the two was wrong.
                    return new HttpStatusResult(403, "Invalid UserName or Password.");
                }
            }

            // если запрос в браузер, то перенаправляем в корневой каталог с информацией о сервисе 
            if (Request.IsBrowserRequest())
            {
                // The browser check is made after any sign-in, so a browser client is redirected
                // with the new cookie already set. Non-browser callers get an empty 200 instead.
                return RedirectToAction(nameof(DefaultPage));
            }

            return Ok();
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/Logout"), Route("uploadservice.ashx/Logout")]
        public IActionResult Logout()
        {
            // Sign-out runs unconditionally, even when authorization is disabled or no cookie
            // exists.
            HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme).GetAwaiter().GetResult();

            // если запрос в браузер, то перенаправляем в корневой каталог с информацией о сервисе 
            if (Request.IsBrowserRequest())
            {
                return RedirectToAction(nameof(DefaultPage));
            }

            return Ok();
        }

        [AcceptVerbs("GET")]
        [Route("api/GetHash"), Route("uploadservice.ashx/GetHash")]
        public IActionResult GetHash(string password)
        {
            // The hash for a password is returned only in debug mode; in every other case the
            // response is Forbid.
            if (Settings.DebugEnabled)
            {
                return Content(PasswordHelper.HashPassword(password) + " \nНе забудьте отключить DebugMode");
            }

            return Forbid();
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetServerDateTime"), Route("uploadservice.ashx/GetServerDateTime")]
        public IActionResult GetServerDateTime()
        {
            var result = service.GetServerDateTime();
            return Json(result);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetServiceVersion"), Route("uploadservice.ashx/GetServiceVersion")]
        public IActionResult GetServiceVersion()
        {
            var result = service.GetServiceVersion();
            return Json(result);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetStorageType"), Route("uploadservice.ashx/GetStorageType")]
        public IActionResult GetStorageType()
        {
            var result = service.GetStorageType();
            return Json(result);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/MaxUploadFileSize"), Route("uploadservice.ashx/MaxUploadFileSize")]
        public IActionResult MaxUploadFileSize()
        {
            var result = service.MaxUploadFileSize();
            return Json(result);
        }

        /// <summary>
        /// These wrappers delegate to UploadValidator and expose its error through the out
        /// parameter. The callers use only error.Message, as the text of a 400 response.
        /// </summary>
        private bool CheckFileLink(string fileLink, out Exception error)
        {
            return UploadValidator.ValidateFileLink(fileLink, out error);
        }

        private bool CheckFilePrefix(string filePrefix, out Exception error)
        {
            return UploadValidator.ValidateFilePrefix(filePrefix, out error);
        }

        private bool CheckFileName(string fileName, out Exception error)
        {
            var result = UploadValidator.ValidateFileName(fileName, out error);

            if (result)
            {
                // GetExtension takes only the last segment and the leading dot is trimmed. For
                // "report.tar.gz" this yields "gz", and for a name with no dot it yields an empty
                // string, which skips the exclusion check.
                var ext = Path.GetExtension(fileName) ?? "";
                ext = ext.TrimStart('.');

                // A null ExcludedExtensions list means no extension is blocked. The exclusion test
                // runs only after the base name validation has passed, so its error replaces a
                // success and never a previous error.
                if (!string.IsNullOrEmpty(ext) && Settings.ExcludedExtensions != null && Settings.ExcludedExtensions.Contains(ext))
                {
                    result = false;
                    error = new ArgumentException("Недопустимое расширение файла", nameof(fileName));
                }
            }
            
            return result;
        }

        private bool CheckFileChecksum(string fileChecksum, out Exception error)
        {
            return UploadValidator.ValidateFileChecksum(fileChecksum, out error);
        }

        private void LogTrace(string text)
        {
            service.LogTrace(text);
        }

        private void LogInfo(string text)
        {
            service.LogInfo(text);
        }
        
        private void LogError(Exception error)
        {
            service.LogError(error);
        }
        
        private void LogError(string text, Exception error)
        {
            service.LogError(text, error);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/FileExist"), Route("uploadservice.ashx/FileExist")]
        [ApiAccess]
        public IActionResult FileExist(string fileLink)
        {
            // Backslashes are normalised to forward slashes before validation, so "a\b.txt" is
            // checked and looked up as "a/b.txt".
            fileLink = fileLink?.Replace("\\", "/");

            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            var result = service.FileExist(fileLink);
            return Json(result);    
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetFileInfo"), Route("uploadservice.ashx/GetFileInfo")]
        [ApiAccess]
        public IActionResult GetFileInfo(string fileLink, bool? calcChecksum)
        {
            // The link check is inside the try, so any exception in validation, lookup or
            // conversion is swallowed here rather than reaching OnActionExecuted.
            try
            {
                if (!CheckFileLink(fileLink, out var error))
                {
                    return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
                }

                // When calcChecksum is omitted it defaults to true, so the service is asked for a
                // checksum unless the caller passes false explicitly.
                var fileInfo = service.GetFileInfo(fileLink, calcChecksum ?? true);
                var result = ObjectConverter.ToJSO(fileInfo);
                return Json(result);
            }
            catch (Exception)
            {
                // On any exception the response body is the literal text "null" with the default
                // 200 status, and nothing is logged.
                return new ContentResult{ Content = "null"};
            }
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetUploadUncompletedFileInfo"), Route("uploadservice.ashx/GetUploadUncompletedFileInfo")]
        [ApiAccess]
        public IActionResult GetUploadUncompletedFileInfo(string filePrefix, string fileName)
        {
            if (!CheckFilePrefix(filePrefix, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            if (!CheckFileName(fileName, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // The file prefix is passed to the service as the UserName of a CredentialInfo, and
            // that is the only credential data built here.
            var credential = new CredentialInfo { UserName = filePrefix };
            var fileInfo = service.GetUploadUncompletedFileInfo(credential, fileName);
            var result = ObjectConverter.ToJSO(fileInfo);
            return Json(result);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/CheckBeforeUploadFile"), Route("uploadservice.ashx/CheckBeforeUploadFile")]
        [ApiAccess]
        public IActionResult CheckBeforeUploadFile(string filePrefix, UploadFileInfo fileInfo)
        {
            if (!CheckFilePrefix(filePrefix, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // Only the FileName property of the bound UploadFileInfo is validated; the other
            // fields go to the service as bound.
            var fileName = fileInfo.FileName;
            if (!CheckFileName(fileName, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            fileInfo.FileName = fileName;
            var credential = new CredentialInfo { UserName = filePrefix };
            var info = ObjectConverter.ToCOM(fileInfo);

            var result = service.CheckBeforeSaveFile(credential, info);
            return Json(result);
        }

        [AcceptVerbs("POST", "PUT")]
        [Route("api/UploadFile"), Route("uploadservice.ashx/UploadFile")]
        [ApiAccess]
        public IActionResult UploadFile(string filePrefix, UploadFileInfo fileInfo, bool? zip, bool rewrite = false, bool draft = false)
        {
            if (!CheckFilePrefix(filePrefix, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            var fileName = fileInfo.FileName;
            if (!CheckFileName(fileName, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            fileInfo.FileName = fileName;
            var credential = new CredentialInfo { UserName = filePrefix };

            // An explicit zip argument takes precedence. Only when it is absent is compression
            // inferred from the request's Content-Encoding header containing "gzip".
            if (zip == null)
            {
                var contentEncoding = Request.Headers.TryGetValue("Content-Encoding", out var encoding)
                    ? encoding
                    : (StringValues)"";
                
                zip = contentEncoding.Contains("gzip");
            }

            // если контент в архиве, то оборачиваем тело запроса в распаковщик
            var stream = zip.Value
                ? new GZipStream(Request.Body, CompressionMode.Decompress, false)
                : Request.Body;

            // Disposing the wrapper also disposes Request.Body when the GZipStream is used,
            // because it was created with leaveOpen set to false.
            using (stream)
            {
                // The rewrite flag sent to the service is rewrite && draft. For example,
                // rewrite=true with draft=false passes false, so overwriting takes effect only for
                // draft uploads.
                var result = service.SaveFile(credential, ObjectConverter.ToCOM(fileInfo), stream, rewrite && draft, draft);
                return Json(result);
            }
        }

        [AcceptVerbs("POST", "PUT")]
        [Route("api/UploadFileContent"), Route("uploadservice.ashx/UploadFileContent")]
        [ApiAccess]
        public IActionResult UploadFileContent(string filePrefix, UploadFileInfo fileInfo, FilePart filePart, bool rewrite, bool draft = false)
        {
            if (!CheckFilePrefix(filePrefix, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            var fileName = fileInfo.FileName;
            if (!CheckFileName(fileName, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // The validated name is copied onto the part; fileInfo itself is passed on unchanged.
            filePart.FileName = fileName;
            var credential = new CredentialInfo { UserName = filePrefix };

            var contentEncoding = Request.Headers.TryGetValue("Content-Encoding", out var encoding)
                ? encoding
                : (StringValues)"";

            // A gzip Content-Encoding sets only the Zipped flag on the part; the bytes are stored
            // still compressed and are not decompressed here.
            if (contentEncoding.Contains("gzip"))
            {
                filePart.Zipped = true;
            }

            // The whole request body is buffered into memory before the service call, so the size
            // of a single part is bounded by available memory rather than streamed.
            using (var body = new MemoryStream())
            {
                Request.Body.CopyTo(body);
                filePart.Content = body.ToArray();
            }

            var result = service.SaveFileContent(credential, ObjectConverter.ToCOM(fileInfo), 
                ObjectConverter.ToCOM(filePart), rewrite && draft, draft);

            // A null result from the service produces an empty 200. Any other result is
            // stringified and sent as a JSON string.
            if (result == null)
            {
                return Ok();
            }

            // Forward slashes in the returned value are converted to backslashes, the opposite of
            // the normalisation done in FileExist.
            return Json(result.ToString().Replace('/', '\\'));
        }

        [AcceptVerbs("POST")]
        [Route("api/SaveDraftFile"), Route("uploadservice.ashx/SaveDraftFile")]
        [ApiAccess]
        public IActionResult SaveDraftFile(string fileLink, bool rewrite)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // The link is validated here; whether the draft exists and what rewrite does are left
            // to the service.
            var result = service.SaveDraftFile(fileLink, rewrite);
            return Json(result);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/DownloadFile"), Route("uploadservice.ashx/DownloadFile")]
        [ApiAccess]
        public IActionResult DownloadFile(string fileLink, long? beginByte, long? endByte, bool? zip)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }
            
            // As in UploadFile, an explicit zip argument wins; otherwise the request's
            // Content-Encoding header decides whether the download is gzip-compressed.
            if (zip == null)
            {
                var contentEncoding = Request.Headers.TryGetValue("Content-Encoding", out var encoding)
                    ? encoding
                    : (StringValues)"";
                
                zip = contentEncoding.Contains("gzip");
            }

            try
            {
                // The file info is fetched without a checksum only to confirm existence and to
                // learn the size for an open-ended range.
                var fileInfo = service.GetFileInfo(fileLink, calcChecksum: false);
                if (fileInfo == null)
                {
                    return new HttpStatusResult(HttpStatusCode.NotFound, $"File by link \"{fileLink}\" not found.");
                }

                // With no range arguments the whole file is streamed through DownloadFileResult;
                // any range argument switches to DownloadFileContentResult.
                if (!beginByte.HasValue && !endByte.HasValue)
                {
                    return new DownloadFileResult(service, fileLink, zip.Value);
                }

                if (!beginByte.HasValue)
                {
                    beginByte = 0;
                }

                // Range bounds are inclusive. For a 1000-byte file with only beginByte=100,
                // endByte becomes 999 and bytes 100..999 are returned. With only endByte=9,
                // beginByte becomes 0 and the first ten bytes are returned.
                if (!endByte.HasValue)
                {
                    endByte = fileInfo.Size - 1;
                }

                return new DownloadFileContentResult(service, fileLink, beginByte.Value, endByte.Value, zip.Value);
            }
            catch (Exception e) when (e is FileNotFoundException or DirectoryNotFoundException)
            {
                // Only file and directory not-found exceptions become a 404 here, after being
                // logged; any other exception reaches OnActionExecuted as a 500.
                LogError(e);
                return NotFound("Файл по ссылке \"" + fileLink + "\" не найден.");
            }
        }

        [AcceptVerbs("GET")]
        [Route("ViewFile")]
        [Route("api/ViewFile")]
        [Route("uploadservice.ashx/ViewFile")]
        [ViewAccess]
        public IActionResult ViewFile(string fileLink, bool? download)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // The entire file is read into memory before the response is built; a null result is
            // treated as not found.
            var data = service.ReadFile(fileLink);
            if (data == null)
            {
                return new HttpStatusResult(HttpStatusCode.NotFound, "Файл по ссылке \"" + fileLink + "\" не найден.");
            }

            // Backslashes are normalised before GetFileName so that both separator styles yield
            // only the final name segment.
            var fileName = Path.GetFileName(fileLink.Replace('\\', '/'));
            var attachName = fileName;
            try
            {
                // The first 32 characters are dropped, and only when the remainder starts with '_'
                // does attachName change, to the text after it. If the name is shorter than 32
                // characters, Substring throws and the catch keeps the full original name for the
                // attachment.
                fileName = fileName.Substring(32); // удаляем имя генерируемой папки
                if (fileName.StartsWith('_'))
                {
                    attachName = fileName.Substring(1); // удаляем префикс (admin пользователь)
                }
            }
            catch { } // ошибку можно игнорировать, используем оригинальное имя файла

            // The MIME type is looked up from the extension of fileLink; unknown extensions fall
            // back to application/octet-stream.
            var provider = new FileExtensionContentTypeProvider();

            if (!provider.TryGetContentType(fileLink, out var mimeType))
            {
                mimeType = "application/octet-stream";
            }

            // nosniff tells browsers to use the declared Content-Type instead of guessing one from
            // the bytes.
            Response.Headers["X-Content-Type-Options"] = "nosniff";
            if (mimeType != "application/pdf")
            {
                // загруженное содержимое отображается в изолированном контексте без выполнения скриптов
                Response.Headers["Content-Security-Policy"] = "sandbox";
            }
            
            if (download == null)
            {
                // When download is not given, the listed image, audio, video, text and PDF types
                // are served inline without a file name. Every other type is sent with attachName,
                // which makes the browser save it as a file.
                if (mimeType == "image/bmp" || mimeType == "image/gif" || mimeType == "image/jpeg" || mimeType == "image/png" || mimeType == "image/tiff" ||
                    mimeType == "audio/midi" || mimeType == "audio/mpeg" || mimeType == "audio/x-wav" ||
                    mimeType == "video/quicktime" || mimeType == "video/mp4" || mimeType == "video/mpeg" ||
                    mimeType == "text/plain" || mimeType == "text/html" || mimeType == "text/xml" ||
                    mimeType == "application/pdf"
                )
                {
                    return File(data, mimeType);
                }
                else
                {
                    return File(data, mimeType, attachName);
                }
            }
            else
            {
                // An explicit download flag overrides the type list: true always sends an
                // attachment, false always serves inline.
                if (download == true)
                {
                    return File(data, mimeType, attachName);
                }
                else
                {
                    return File(data, mimeType);
                }
            }
        }
        
        [AcceptVerbs("DELETE", "POST")]
        [Route("api/DeleteFile"), Route("uploadservice.ashx/DeleteFile")]
        [ApiAccess]
        public IActionResult DeleteFile(string fileLink)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // The response is an empty 200 once the service call returns; failures from the
            // service surface as a 500 via OnActionExecuted.
            service.DeleteFile(fileLink);
            return Ok();
        }

        [AcceptVerbs("DELETE", "POST")]
        [Route("api/DeleteTempFiles"), Route("uploadservice.ashx/DeleteTempFiles")]
        [ApiAccess]
        public IActionResult DeleteTempFiles(string filePrefix, string fileChecksum, string fileName)
        {
            if (!CheckFilePrefix(filePrefix, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            if (!CheckFileChecksum(fileChecksum, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            if (!CheckFileName(fileName, out error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            var credential = new CredentialInfo { UserName = filePrefix };
            // The temporary files are identified to the service by the pair of checksum and file
            // name, together with the prefix carried in the credential.
            var info = new TransferFileInfo { Checksum = fileChecksum, FileName = fileName };

            service.DeleteTempFiles(credential, info);
            return Ok();
        }

        [AcceptVerbs("GET")]
        [Route("api")]
        public ActionResult WebapiPage()
        {
            // The "~/" prefix is resolved against the application's base path, so the redirect
            // still works when the service is hosted under a sub-path.
            return Redirect(Url.Content("~/webapi.htm"));
        }

        /// <summary>
        /// Страница по умолчанию
        /// </summary>
        [AcceptVerbs("GET")]
        [Route("/")]
        [Route("uploadservice.ashx")]
        public ActionResult DefaultPage()
        {
            // The root and the bare "uploadservice.ashx" path both return a one-line plain-text
            // banner with the service version.
            var version = service.GetServiceVersion();

            var axios = new StringBuilder();
            axios.AppendFormat("Кейсистемс Сервис оправдательных документов, версия: {0}", version)
                .AppendLine();
            // The charset is stated in the content type and in the encoding argument, so the
            // Cyrillic text is sent and decoded as UTF-8.
            return Content(axios.ToString(), "text/plain; charset=utf-8", Encoding.UTF8);
        }

        [AcceptVerbs("GET", "POST")]
        [Route("api/GetFileHash"), Route("uploadservice.ashx/GetFileHash")]
        public IActionResult GetFileHash(string fileLink, string hashAlgOid)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            // hashAlgOid is passed to the service as given, without validation here.
            var result = service.GetFileHash(fileLink, hashAlgOid);
            return Json(result);
        }

        [AcceptVerbs("POST")]
        [Route("api/CheckFileSign"), Route("uploadservice.ashx/CheckFileSign")]
        public IActionResult CheckFileSign(string fileLink, string? signLink)
        {
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }
            
            var request = Request;

            // A missing Content-Type gives 415 before any body is read; the same guard, parse and
            // charset steps are repeated in each JSON-body action below.
            if (string.IsNullOrWhiteSpace(request.ContentType))
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Отсутствует заголовок Content-Type.");        
            }

            // ContentType parsing separates the media type from parameters, so "application/json;
            // charset=windows-1251" passes the media-type check and supplies its charset.
            var contentType = new ContentType(request.ContentType); 
            if (contentType.MediaType != "application/json")
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Content-Type: {contentType.MediaType} не поддерживается.");        
            }

            // UTF-8 is the default when no charset parameter is present. An unknown charset name
            // makes GetEncoding throw, which ends in a 500 through OnActionExecuted.
            var charset = Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType.CharSet))
            {
                charset = Encoding.GetEncoding(contentType.CharSet);
            }

            string data;
            using (var reader = new StreamReader(request.Body, charset))
            {
                data = reader.ReadToEnd();
            }

            // The body must be a flat JSON object of string or null values; any other shape makes
            // System.Text.Json throw, giving a 500.
            var infoCollection = JsonSerializer.Deserialize<Dictionary<string, string?>>(data);

            // An empty or missing signLink selects the service overload that takes no separate
            // signature link.
            var result = string.IsNullOrEmpty(signLink)
                ? service.CheckFileSign(fileLink, infoCollection)
                : service.CheckFileSign(fileLink, signLink, infoCollection);

            return Json(result);
        }

        [AcceptVerbs("POST")]
        [Route("api/CheckDataSign"), Route("uploadservice.ashx/CheckDataSign")]
        public IActionResult CheckDataSign()
        {
            if (string.IsNullOrWhiteSpace(Request.ContentType))
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Отсутствует заголовок Content-Type.");        
            }

            var contentType = new ContentType(Request.ContentType); 
            if (contentType.MediaType != "application/json")
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Content-Type: {contentType.MediaType} не поддерживается.");        
            }

            var charset = Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType.CharSet))
            {
                charset = Encoding.GetEncoding(contentType.CharSet);
            }

            string data;
            using (var reader = new StreamReader(Request.Body, charset))
            {
                data = reader.ReadToEnd();
            }

            // The parsed key-value pairs are passed to the service without any check of which keys
            // are present.
            var infoCollection = JsonSerializer.Deserialize<Dictionary<string, string?>>(data);

            var result = service.CheckDataSign(infoCollection);
            return Json(result);
        }

        /// <summary>
        /// Получить информацию о сертификате.
        /// </summary>
        [AcceptVerbs("POST")]
        [Route("api/GetCertInfo"), Route("uploadservice.ashx/GetCertInfo")]
        public IActionResult GetCertInfo()
        {
            if (string.IsNullOrWhiteSpace(Request.ContentType))
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Отсутствует заголовок Content-Type.");        
            }

            var contentType = new ContentType(Request.ContentType); 
            if (contentType.MediaType != "application/json")
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Content-Type: {contentType.MediaType} не поддерживается.");        
            }

            var charset = Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType.CharSet))
            {
                charset = Encoding.GetEncoding(contentType.CharSet);
            }

            string data;
            using (var reader = new StreamReader(Request.Body, charset))
            {
                data = reader.ReadToEnd();
            }

            var infoCollection = JsonSerializer.Deserialize<Dictionary<string, string?>>(data);

            // Unlike GetCertInfoFile, this variant takes no file link and relies only on the JSON
            // body.
            var result = service.GetCertInfo(infoCollection);
            return Json(result);
        }

        /// <summary>
        /// Получить информацию о сертификате.
        /// </summary>
        /// <param name="fileLink">Ссылка на файл отсоединённой подписи.</param>
        [AcceptVerbs("POST")]
        [Route("api/GetCertInfoFile"), Route("uploadservice.ashx/GetCertInfoFile")]
        public IActionResult GetCertInfoFile(string fileLink)
        {
            // The link is validated before the Content-Type check, so an invalid link gives 400
            // even when the body would have been rejected with 415.
            if (!CheckFileLink(fileLink, out var error))
            {
                return new HttpStatusResult(HttpStatusCode.BadRequest, error.Message);
            }

            if (string.IsNullOrWhiteSpace(Request.ContentType))
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Отсутствует заголовок Content-Type.");        
            }

            var contentType = new ContentType(Request.ContentType); 
            if (contentType.MediaType != "application/json")
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Content-Type: {contentType.MediaType} не поддерживается.");        
            }

            var charset = Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType.CharSet))
            {
                charset = Encoding.GetEncoding(contentType.CharSet);
            }

            string data;
            using (var reader = new StreamReader(Request.Body, charset))
            {
                data = reader.ReadToEnd();
            }

            var infoCollection = JsonSerializer.Deserialize<Dictionary<string, string?>>(data);

            // fileLink is passed together with the body's pairs; per the parameter doc it refers
            // to a detached signature file.
            var result = service.GetCertInfoFile(fileLink, infoCollection);
            return Json(result);
        }

        /// <summary>
        /// Получить список поддерживаемых возможностей.
        /// </summary>
        [AcceptVerbs("GET", "POST")]
        [Route("api/GetFeatureList"), Route("uploadservice.ashx/GetFeatureList")]
        public ActionResult GetFeatureList()
        {
            // The feature list comes straight from the service and needs no request input.
            var result = service.GetFeatureList();

            return Json(result);
        }

        /// <summary>
        /// Собрать отсоединённую подпись из компонентов в соответствие с форматом ЭП.
        /// </summary>
        /// <param name="fileLink">Ссылка файла для которого собирается отсоединённая подпись.</param>
        /// <returns>Двоичные данные подписи в формате base64.</returns>
        [AcceptVerbs("POST")]
        [Route("api/AssembleSignature"), Route("uploadservice.ashx/AssembleSignature")]
        public ActionResult AssembleSignature(string? fileLink)
        {
            if (string.IsNullOrWhiteSpace(Request.ContentType))
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Отсутствует заголовок Content-Type.");        
            }

            var contentType = new ContentType(Request.ContentType); 
            if (contentType.MediaType != "application/json")
            {
                return new HttpStatusResult(HttpStatusCode.UnsupportedMediaType, $"Content-Type: {contentType.MediaType} не поддерживается.");        
            }
            var charset = System.Text.Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType.CharSet))
            {
                charset = System.Text.Encoding.GetEncoding(contentType.CharSet);
            }

            string data;
            using (var reader = new StreamReader(Request.Body, charset))
            {
                data = reader.ReadToEnd();
            }
            // This action parses the body with Newtonsoft.Json instead of the System.Text.Json
            // used by the other JSON actions, so what JSON is accepted may differ from them.
            var infoCollection = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string?>>(data);

            // An empty or missing fileLink selects the overload that assembles the signature from
            // the body alone; otherwise the link is passed as well, without going through
            // CheckFileLink.
            var result = string.IsNullOrEmpty(fileLink)
                ? service.AssembleSignature(infoCollection)
                : service.AssembleSignature(fileLink, infoCollection);

            return Json(result);
        }
    }
}
