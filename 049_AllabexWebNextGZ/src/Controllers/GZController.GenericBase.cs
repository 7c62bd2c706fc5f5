/*
 * Exposes document-workflow actions and an authorization-code round trip with an external RTS
 * service. The document actions each build CommandArguments from the current session's DataSource
 * and pass them, with the caller's cancellation token, to one of two injected adapters, returning
 * the adapter's result almost unchanged. RtsAuth runs twice. Called without code, it builds an
 * authorization URL and redirects the browser there. Its redirect URI defaults to this same
 * action, so the second call brings code, rid and state, which are checked before the client is
 * authorized. RtsToken is then posted with the same rid to read the stored state and delete it.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Json;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GZController : BaseController<GZController>
    {
        /// <summary>
        /// Used by RtsAuth and RtsToken to look up the session identified by the ci parameter,
        /// since both actions accept anonymous callers.
        /// </summary>
        private readonly IUserSessionStorage m_userSessionStorage;
        private readonly GzXmlDocumentDataAdapter m_gzXmlDocumentDataAdapter;
        private readonly WtHelpTopicStorageAdapter m_wtHelpTopicStorageAdapter;

        public GZController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter, WtHelpTopicStorageAdapter wtHelpTopicStorageAdapter, IUserSessionStorage userSessionStorage) : base(loggerFactory, userSessionAccessor)
        {
            m_gzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
            m_wtHelpTopicStorageAdapter = wtHelpTopicStorageAdapter;
            m_userSessionStorage = userSessionStorage;
        }

        /// <summary>
        /// Fetches the stored help topic for objCode and HTML-decodes it, so a stored value such as
        /// &amp;lt;b&amp;gt; comes back as &lt;b&gt;.
        /// </summary>
        public async Task<string> GetHelpTopicContent(string objCode, CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            var helpTopicContent = await m_wtHelpTopicStorageAdapter.GetHelpTopicContent(objCode, arguments, null, cancellationToken);
            helpTopicContent = System.Net.WebUtility.HtmlDecode(helpTopicContent);
            return helpTopicContent;
        }

        /// <summary>
        /// Returns only the first table of the adapter's DataSet, so the adapter's result must hold
        /// at least one table.
        /// </summary>
        public async Task<DataTable> SetDiscussionMessage(int docLink, string message, string documentCode, CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            var record = await m_gzXmlDocumentDataAdapter.SetDiscussionMessageAsync(documentCode, message, docLink, arguments, null, null, cancellationToken);
            return record.Tables[0];
        }

        public async Task<string> GetHrefDocument(int link, string buttonCode, string docCode, CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            return await m_gzXmlDocumentDataAdapter.GetHrefDocumentAsync(docCode, buttonCode, link, arguments, null, null, cancellationToken);
        }

        /// <summary>
        /// Awaits the adapter's AddSaveToFtpTaskAsync call and answers with an empty 200 OK once it
        /// completes; nothing from the adapter is passed back.
        /// </summary>
        public async Task<ActionResult> SaveDocumentsToFtp(int link, string code, CancellationToken cancellationToken)
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            await m_gzXmlDocumentDataAdapter.AddSaveToFtpTaskAsync(code, link, arguments, null, cancellationToken).ConfigureAwait(false);
            return Ok();
        }

        /// <summary>
        /// A null result, a result with no tables, or an empty first table all become a new empty
        /// DataSet, so callers never receive null.
        /// </summary>
        public async Task<DataSet> GetRejectReasonList(CancellationToken cancellationToken)
        {
            var dtNodes = await m_gzXmlDocumentDataAdapter.GetRejectReasonListAsync(new CommandArguments(UserSession.DataSource), null, null, cancellationToken);
            if (dtNodes != null && dtNodes.Tables.Count > 0 && dtNodes.Tables[0].Rows.Count > 0)
                return dtNodes;
            return new DataSet();
        }


        /// <summary>
        /// Without code the action starts the flow, and with code it completes it. Every failure
        /// becomes a JSON body with success = false, the message, and the redirect and code URLs
        /// built so far, which stay empty strings if the failure came before them.
        /// </summary>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> RtsAuth([FromServices] RtsAuthAdapter rtsAuthAdapter, CancellationToken cancellationToken, string userName = null, string ci = null, Guid? rid = null, string code = null, string state = null)
        {
            var redirectUri = string.Empty;
            var codeUrl = string.Empty;
            try
            {
                // Without ci, the session injected for the request is kept as it is.
                if (!string.IsNullOrEmpty(ci))
                {
                    UserSession = await UserSession.GetCurrentUserAsync(ci, Logger, m_userSessionStorage, 
                        raiseException: false);
                }
                var settings = await RtsAuthClient.GetSettingsAsync(UserSession, rtsAuthAdapter, cancellationToken);
                // A configured RedirectUrl wins over the default, which is this action's own path:
                // a real server address X/ with no setting gives X/GZ/RtsAuth.
                redirectUri = string.IsNullOrEmpty(settings.RedirectUrl) ? UserSession.RealServerAddress + "GZ/RtsAuth" : settings.RedirectUrl.Trim();
                
                // Both legs build redirectUri in the same way, so the value given to GetAuthUrl
                // matches the one later passed to AuthorizeAsync, and ci lets the callback restore
                // the same session.
                redirectUri += $"?ci={ci}";

                if (code == null)
                {
                    // First leg: CreateAsync yields a new client, and its auth URL carries
                    // redirectUri.
                    var client = await RtsAuthClient.CreateAsync(settings, rtsAuthAdapter, UserSession, cancellationToken);
                    codeUrl = client.GetAuthUrl(redirectUri);
                    // Requests the auth URL server-side before redirecting; the body is discarded,
                    // so an unreachable endpoint or an HTTP error surfaces here as a WebException
                    // instead of in the browser.
                    using (var client2 = new WebClient())
                    {
                        var s = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
                        // With UseProxy on, the request uses either the system proxy or the
                        // configured ProxyServer. It authenticates with ProxyLogin and
                        // ProxyPassword when a login is set, and with default network credentials
                        // otherwise.
                        if (s is {UseProxy: true})
                        {
                            var proxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy
                                ? WebRequest.GetSystemWebProxy()
                                : new WebProxy(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer);
                            
                            proxy.Credentials = string.IsNullOrWhiteSpace(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin)
                                ? CredentialCache.DefaultNetworkCredentials
                                : new NetworkCredential(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin, CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword);
                            client2.Proxy = proxy;
                        }
                        else
                        {
                            // A WebProxy with no address sends the request directly instead of
                            // through a proxy.
                            client2.Proxy = new WebProxy
                            {
                                Credentials = CredentialCache.DefaultNetworkCredentials
                            };
                        }
                        
                        client2.DownloadString(codeUrl);
                    }
                    return Redirect(codeUrl);
                }
                else
                {
                    // Second leg: rid identifies the stored client state, and a missing rid fails
                    // with an exception whose message names RID.
                    if (!rid.HasValue) throw new Exception("Не указан параметр RID");
                    var client = await RtsAuthClient.GetAsync(settings, rtsAuthAdapter, UserSession, rid.Value, cancellationToken);
                    // The returned state must equal the stored State as text, ignoring case, or
                    // the request fails before the code is used.
                    if (!string.Equals(state, client.StateInfo.State.ToString(), StringComparison.OrdinalIgnoreCase)) throw new Exception("Несоответсвует параметр State");
                    await client.AuthorizeAsync(code, redirectUri, rtsAuthAdapter, cancellationToken);
                    // On success the browser returns to the server root with pg=rtsauth, st=1 and
                    // the rid, which identifies the state that RtsToken reads.
                    return Redirect(UserSession.RealServerAddress + "?pg=rtsauth&st=1&rid=" + rid.Value);
                }
            }
            catch (Exception ex)
            {
                // Only a WebException gets special handling: its response body, when readable, is
                // logged and returned as the message.
                if (!(ex is WebException wex))
                    return Json(new {success = false, message = ex.Message, redirect = redirectUri, codeUrl});
                try
                {
                    var st = wex.Response?.GetResponseStream();
                    if (st == null)
                    {
                        // Thrown only to reach the inner catch below, which reports the original
                        // exception's message instead.
                        throw new InvalidOperationException();
                    }
                    using (var sr = new StreamReader(st))
                    {
                        var msg = await sr.ReadToEndAsync();
                        Logger.LogError(msg);
                        return Json(new {success = false, message = msg, redirect = redirectUri, codeUrl});
                    }
                }
                catch
                {
                    return Json(new {success = false, message = ex.Message, redirect = redirectUri, codeUrl});
                }
            }
        }

        /// <summary>
        /// Reads the RTS state stored under rid for the session named by ci, deletes it, then
        /// returns that state serialized with RtsAuthJsonSerializerSettings. Because of the delete,
        /// the state is consumed by the first successful call. Errors are logged and returned
        /// through CreateAndLogJsonError.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public async Task<object> RtsToken([FromServices] RtsAuthAdapter rtsAuthAdapter, Guid rid, string ci, CancellationToken cancellationToken)
        {
            try
            {
                UserSession = await UserSession.GetCurrentUserAsync(ci, Logger, m_userSessionStorage, raiseException: false);
                var settings = await RtsAuthClient.GetSettingsAsync(UserSession, rtsAuthAdapter, cancellationToken);
                var storage = await RtsAuthClient.GetAsync(settings, rtsAuthAdapter, UserSession, rid, cancellationToken);
                await storage.DeleteAsync(rtsAuthAdapter, cancellationToken);
                return new ContentResult
                {
                    Content = JsonConvert.SerializeObject(storage.StateInfo, new RtsAuthJsonSerializerSettings())
                };
            }
            catch (Exception ex)
            {
                return CreateAndLogJsonError(ex, "Ошибка выполнения операции");
            }
        }
    }
}
