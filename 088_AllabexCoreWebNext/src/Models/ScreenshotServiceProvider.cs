using System.Net;
using System.Net.Http.Headers;
using Allabex.Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Sends screenshots to the screenshot service (setting "SystemSettings:ScreenshotService", its upload
/// address) and gives the address the service keeps the picture under (the first of its answer's "urls").
/// A failure is logged and gives null.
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
            var url = m_configuration["SystemSettings:ScreenshotService"];
            if (string.IsNullOrEmpty(url))
                throw new SoftException("Не указан адрес сервиса скриншотов");

            using var content = new MultipartFormDataContent();
            await using var stream = file.OpenReadStream();
            var fileContent = new StreamContent(stream);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(file.ContentType) ? "image/png" : file.ContentType);
            content.Add(fileContent, "file", file.FileName);

            using var response = await m_httpClientFactory.CreateClient("ScreenshotService").PostAsync(url, content, cancellationToken);
            if (response.StatusCode != HttpStatusCode.OK)
                return null;

            var answer = JObject.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            return (string)answer[RESPONSE_URL_PROPERTY]?.First;
        }
        catch (Exception e)
        {
            m_logger.LogError(e.Message);
            return null;
        }
    }
}
