using System.Net;
using Allabex.Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Sends screenshots to the screenshot service (the platform setting "SystemSettings:Settings:ScreenshotService",
/// its address) as 045's provider does: the picture as a PNG data URI in the form field "files" to its
/// "/api/UpdateScreen", and gives the address the service keeps the picture under (the service's address,
/// "_get" and the first of its answer's "urls"). A failure is logged and gives null.
/// </summary>
public class ScreenshotServiceProvider
{
    private const string RESPONSE_URL_PROPERTY = "urls";

    private readonly IHttpClientFactory m_httpClientFactory;
    private readonly IConfiguration m_configuration;
    private readonly ILogger m_logger;

    public ScreenshotServiceProvider(IHttpClientFactory httpClientFactory, IConfiguration configuration, ILogger<ScreenshotServiceProvider> logger)
    {
        m_httpClientFactory = httpClientFactory;
        m_configuration = configuration;
        m_logger = logger;
    }

    public async Task<string> SendImage(CancellationToken cancellationToken, IFormFile file)
    {
        try
        {
            var url = m_configuration["SystemSettings:Settings:ScreenshotService"];
            if (string.IsNullOrEmpty(url))
                throw new SoftException("Не указан адрес сервиса скриншотов");

            using var memoryStream = new MemoryStream();
            await file.CopyToAsync(memoryStream, cancellationToken);
            using var content = new StringContent("files=" + WebUtility.UrlEncode("data:image/png;base64," + Convert.ToBase64String(memoryStream.ToArray())),
                System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");

            using var response = await m_httpClientFactory.CreateClient("ScreenshotService").PostAsync(url + "/api/UpdateScreen", content, cancellationToken);
            if (response.StatusCode != HttpStatusCode.OK)
                return null;

            var answer = JObject.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            var part = (string)answer[RESPONSE_URL_PROPERTY]?.First;
            return string.IsNullOrEmpty(part) ? null : url + "_get" + part;
        }
        catch (Exception e)
        {
            m_logger.LogError(e.Message);
            return null;
        }
    }
}
