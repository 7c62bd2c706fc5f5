/*
 * Sends an uploaded image to the screenshot service named in the "ScreenshotService" setting and
 * returns an address for fetching it back. SendImage builds the upload address from that setting,
 * encodes the file as a base64 PNG data URI in a form body, and posts it. It then turns the first
 * entry of the response's "urls" value into a download address. Every failure yields null;
 * exceptions, including the one for a missing setting, are only logged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Configuration;
using Allabex.Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Core
{
    public class ScreenshotServiceProvider
    {
        private const string RESPONSE_URL_PROPERTY = "urls";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger _logger;

        private HttpClient _httpClient;
        /// <summary>
        /// The named client is created on first use and then reused for the lifetime of this
        /// instance.
        /// </summary>
        private HttpClient Client =>
            _httpClient ??= _httpClientFactory.CreateClient("ScreenshotService");

        public ScreenshotServiceProvider(
            IHttpClientFactory httpClientFactory,
            ILogger logger)
        {
            _httpClientFactory = httpClientFactory;
            _logger = logger;
        }

        /// <summary>
        /// True when the setting is non-empty; it is static, so it can be checked before an
        /// instance exists.
        /// </summary>
        public static bool IsScreenshotServiceConfigured => !String.IsNullOrEmpty(GetServiceUploadUrl());
        public async Task<string> SendImage(CancellationToken cancellationToken, IFormFile file)
        {
            try
            {
                var url = GetUploadImageUrl();
                if (url is null)
                    throw new SoftException(LocalizableResources.ScreenshotServiceProvider_SendImage_Не_указан_адрес_сервиса_скриншотов);

                var formContent = await CreatePostFormContent(cancellationToken, file);
                var response = await Client.PostAsync(url, formContent, cancellationToken);

                // Any status other than 200, including other 2xx codes, returns null without
                // logging, so the following EnsureSuccessStatusCode does not throw.
                if (response.StatusCode != HttpStatusCode.OK)
                    return null;

                response.EnsureSuccessStatusCode();
                var downloadUrl = await GetDownloadScreenshotUrlFromResponse(response);

                return downloadUrl;
            }
            catch (Exception e)
            {
                // Only the message is logged, and the caller just sees null.
                _logger.LogError(e.Message);
                return null;
            }
        }

        private static string GetServiceUploadUrl()
        {
            // An absent key yields an empty string, which callers treat as not configured.
            var url = ConfigurationUtils.Get(((CollectionConfigSection)CustomSettings<SystemSettings, PlatformConfigSection>.Config).Settings, "ScreenshotService", "");
            return url;
        }

        private string GetUploadImageUrl()
        {
            var url = GetServiceUploadUrl();
            if (String.IsNullOrEmpty(url))
            {
                return null;
            }
            return url + "/api/UpdateScreen";
        }

        private async Task<StringContent> CreatePostFormContent(CancellationToken cancellationToken, IFormFile file)
        {
            // The prefix always declares PNG, whatever the uploaded file's real type.
            var imageBase64 = "data:image/png;base64,";
            using (var memoryStream = new MemoryStream())
            {
                await file.CopyToAsync(memoryStream, cancellationToken);
                imageBase64 += Convert.ToBase64String(memoryStream.ToArray());
            }
            // The whole data URI is URL-encoded because it travels as the single form field
            // "files", where base64 '+', '/' and '=' would otherwise be misread.
            var formData = WebUtility.UrlEncode(imageBase64);
            return new StringContent("files=" + formData, Encoding.UTF8, "application/x-www-form-urlencoded");
        }

        private async Task<string> GetDownloadScreenshotUrlFromResponse(HttpResponseMessage response)
        {
            var responseContent = await response.Content.ReadAsStringAsync();
            var jsonReponseContent = JsonConvert.DeserializeObject(responseContent);
            // A JSON body that is not an object makes this cast throw, and SendImage catches that.
            var downloadScreenUrlPart = ((JObject)jsonReponseContent)?.GetValue(RESPONSE_URL_PROPERTY)?.First
                ?.ToString();

            return string.IsNullOrEmpty(downloadScreenUrlPart)
                ? null
                : GetServiceUploadUrl() + "_get" + downloadScreenUrlPart;
        }
    }
}
