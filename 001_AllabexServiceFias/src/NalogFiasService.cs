using System.Net.Http.Json;
using System.Text.Json;
using Allabex.ServiceFias.Options;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Client of the tax service's registry update service (GetLastDownloadFileInfo,
    /// GetAllDownloadFileInfo as JSON) and downloader of the archives it names. The service
    /// address is the setting NalogFiasServiceUrl.
    /// </summary>
    public class NalogFiasService
    {
        private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

        private readonly HttpClient _httpClient;

        public NalogFiasService(ServiceFiasOptions fiasOptions)
        {
            _httpClient = new HttpClient { BaseAddress = new Uri(fiasOptions.NalogFiasServiceUrl), Timeout = Timeout.InfiniteTimeSpan };
        }

        public async Task<DownloadFileInfo> GetLastDownloadFileInfoAsync(CancellationToken ct)
        {
            return await _httpClient.GetFromJsonAsync<DownloadFileInfo>("GetLastDownloadFileInfo", JsonOptions, ct).ConfigureAwait(false);
        }

        public async Task<List<DownloadFileInfo>> GetAllDownloadFileInfoAsync(CancellationToken ct)
        {
            return await _httpClient.GetFromJsonAsync<List<DownloadFileInfo>>("GetAllDownloadFileInfo", JsonOptions, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves the file at the address into fileName; a failed answer throws.
        /// </summary>
        public async Task DownloadFileAsync(string url, string fileName, CancellationToken ct)
        {
            using var response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            await using var file = File.Create(fileName);
            await response.Content.CopyToAsync(file, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The version description as this client hands it out.
        /// </summary>
        public class DownloadFileInfo : global::NalogFiasService.DownloadFileInfo
        {
        }
    }
}
