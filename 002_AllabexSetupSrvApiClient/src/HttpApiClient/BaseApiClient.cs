/*
 * Wraps an HttpClient so derived clients can call a JSON HTTP API. The public Execute*Async
 * methods only pick the HTTP verb, and all of them pass through ExecuteRequestAsync. That method
 * builds an absolute URI from BaseAddress, the relative path and any query, sends the body as
 * camelCase JSON, and then either deserializes the reply into T or throws RequestException. The
 * protected helpers for streams, file downloads, strings and raw byte posts build their URIs the
 * same way but rely on HttpClient's own error handling. One HttpClient is shared by every call and
 * is disposed along with this object.
 */
using Allabex.SetupSrv.ApiClient.HttpApiClient;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SetupSrv.ApiClient.HttpApiClient

{
    public abstract class BaseApiClient : IDisposable
    {
        private readonly HttpClient _httpClient;

        protected BaseApiClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<T> ExecuteGetRequestAsync<T>(string relativeUrl, QueryStringParameters parameters = null, CancellationToken cancellationToken = default)
        {
            // A GET carries no body, so object stands in as TBody only to satisfy the generic
            // constraint.
            return await ExecuteRequestAsync<T, object>(HttpMethod.Get, relativeUrl, parameters, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> ExecutePostRequestAsync<T, TBody>(string relativeUrl, QueryStringParameters parameters = null, TBody body = default, CancellationToken cancellationToken = default) where TBody : class
        {
            return await ExecuteRequestAsync<T, TBody>(HttpMethod.Post, relativeUrl, parameters, body, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> ExecutePutRequestAsync<T, TBody>(string relativeUrl, QueryStringParameters parameters = null, TBody body = default, CancellationToken cancellationToken = default) where TBody : class
        {
            return await ExecuteRequestAsync<T, TBody>(HttpMethod.Put, relativeUrl, parameters, body, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> ExecuteDeleteRequestAsync<T, TBody>(string relativeUrl, QueryStringParameters parameters = null, TBody body = default, CancellationToken cancellationToken = default) where TBody : class
        {
            return await ExecuteRequestAsync<T, TBody>(HttpMethod.Delete, relativeUrl, parameters, body, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> ExecutePatchRequestAsync<T, TBody>(string relativeUrl, QueryStringParameters parameters = null, TBody body = default, CancellationToken cancellationToken = default) where TBody : class
        {
            // The PATCH method is built from its verb name.
            return await ExecuteRequestAsync<T, TBody>(new HttpMethod("PATCH"), relativeUrl, parameters, body, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The returned stream is owned by the caller and must be disposed.
        /// </summary>
        protected async Task<Stream> ExecuteStreamAsync(string relativeUrl, QueryStringParameters parameters = null, CancellationToken cancellationToken = default)
        {
            var url = CreateActionUri($"{_httpClient.BaseAddress}{relativeUrl}", parameters);
            // GetStreamAsync throws HttpRequestException on a non-success status, not
            // RequestException.
            return await _httpClient.GetStreamAsync(url, cancellationToken).ConfigureAwait(false);
        }

        protected async Task DownloadFile(
            string fileName,
            string relativeUrl,
            QueryStringParameters parameters = null,
            Func<int, Task> progressCallback = null,
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException("File name cannot be null or empty", nameof(fileName));
            if (string.IsNullOrWhiteSpace(relativeUrl))
                throw new ArgumentException("Relative URL cannot be null or empty", nameof(relativeUrl));

            var url = CreateActionUri($"{_httpClient.BaseAddress}{relativeUrl}", parameters);

            // Reading only the headers first lets the body stream to disk without being buffered
            // whole in memory.
            using var response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            using var contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            // FileMode.Create overwrites an existing file, and FileShare.Read lets other readers
            // open it while it is being written.
            using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read, 81920);

            // The pool may return an array larger than requested, so the reads below use
            // buffer.Length.
            var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(81920);
            try
            {
                // The value is -1 when the server sends no Content-Length, and in that case
                // progress is never reported.
                var totalBytes = response.Content.Headers.ContentLength ?? -1;
                var downloadedBytes = 0L;
                var lastReportedProgress = -1;

                while (true)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var bytesRead = await contentStream.ReadAsync(buffer.AsMemory(0, buffer.Length), cancellationToken).ConfigureAwait(false);
                    if (bytesRead == 0) break;

                    await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken).ConfigureAwait(false);

                    downloadedBytes += bytesRead;

                    if (progressCallback != null && totalBytes > 0)
                    {
                        // For example, 81920 bytes of 200000 gives 40.96, which truncates to 40.
                        var currentProgress = (int)((double)downloadedBytes / totalBytes * 100);
                        // The callback fires only when the whole percentage changes, which avoids
                        // a call for every chunk.
                        if (currentProgress != lastReportedProgress)
                        {
                            await progressCallback(currentProgress).ConfigureAwait(false);
                            lastReportedProgress = currentProgress;
                        }
                    }
                }
            }
            finally
            {
                // The buffer goes back to the pool even when the download is cancelled or fails.
                System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
            }
        }

        protected async Task<string> GetString(string relativeUrl, QueryStringParameters parameters = null, CancellationToken cancellationToken = default)
        {
            var url = CreateActionUri($"{_httpClient.BaseAddress}{relativeUrl}", parameters);
            // The token is passed on here, so this request can be cancelled.
            return await _httpClient.GetStringAsync(url, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The raw bytes are sent without query parameters or a Content-Type. A non-success status
        /// throws HttpRequestException, and on success the reply body is returned as a string.
        /// </summary>
        protected async Task<string> PostData(string relativeUrl, byte[] data, CancellationToken cancellationToken = default)
        {
            var url = CreateActionUri($"{_httpClient.BaseAddress}{relativeUrl}");
            using var content = new ByteArrayContent(data);
            using var response = await _httpClient.PostAsync(url, content, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        private async Task<T> ExecuteRequestAsync<T, TBody>(
            HttpMethod httpMethod,
            string relativeUrl,
            QueryStringParameters parameters = null,
            TBody body = default,
            CancellationToken cancellationToken = default) where TBody : class
        {
            var uri = CreateActionUri($"{_httpClient.BaseAddress}{relativeUrl}", parameters);
            using var requestMessage = CreateHttpRequestMessage(httpMethod, uri);

            // A null body sends the request with no content.
            if (body != null)
            {
                requestMessage.Content = CreateStringContent(body);
            }

            // ResponseContentRead buffers the full reply before SendAsync completes.
            using var response = await _httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);

            using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            using var reader = new JsonTextReader(new StreamReader(stream, Encoding.UTF8));
            var jsonSerializer = CreateJsonSerializer();

            if (response.IsSuccessStatusCode)
            {
                var result = jsonSerializer.Deserialize<T>(reader);
                return result;
            }

            // ExceptionHandler always throws, so the default below is never returned.
            ExceptionHandler(jsonSerializer, reader, uri, response.StatusCode, response.ReasonPhrase);
            return default;
        }

        private void ExceptionHandler(JsonSerializer jsonSerializer, JsonReader jsonReader, Uri requestUri, HttpStatusCode httpStatusCode, string reasonPhrase)
        {
            string response = null;
            try
            {
                // The error body is read as arbitrary JSON and turned into text. If parsing fails,
                // the error is swallowed and Response stays null.
                response = jsonSerializer.Deserialize(jsonReader)?.ToString();
            }
            catch { }

            throw new RequestException(requestUri.ToString(), httpStatusCode, reasonPhrase, response);
        }

        private Uri CreateActionUri(string relativeUrl, QueryStringParameters parameters = null)
        {
            if (parameters != null)
            {
                var queryString = new QueryString(parameters);
                relativeUrl = queryString.AppendToUrl(relativeUrl);
            }

            // Leading slashes are stripped from the combined string before it is parsed. The
            // parsed result must be an absolute URI.
            relativeUrl = relativeUrl.TrimStart('/');
            return new Uri(relativeUrl);
        }

        /// <summary>
        /// A new serializer is built for each call. It uses camelCase property names, writes enums
        /// as strings and reads and writes ISO dates. Indented formatting affects only the JSON it
        /// writes, which means request bodies.
        /// </summary>
        private JsonSerializer CreateJsonSerializer()
        {
            var jsonSerializer = new JsonSerializer
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                TypeNameHandling = TypeNameHandling.None
            };

            // Add commonly used converters
            jsonSerializer.Converters.Add(new Newtonsoft.Json.Converters.BinaryConverter());
            jsonSerializer.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
            jsonSerializer.Converters.Add(new Newtonsoft.Json.Converters.IsoDateTimeConverter());
            jsonSerializer.Formatting = Formatting.Indented;

            return jsonSerializer;
        }

        private HttpRequestMessage CreateHttpRequestMessage(HttpMethod httpMethod, Uri uri)
        {
            var requestMessage = new HttpRequestMessage(httpMethod, uri);
            // This clears the User-Agent values on this message only.
            requestMessage.Headers.UserAgent.Clear();
            return requestMessage;
        }

        /// <summary>
        /// Uses the same serializer settings as responses, so a property UserName is sent as
        /// "userName".
        /// </summary>
        private StringContent CreateStringContent<TBody>(TBody body = default) where TBody : class
        {
            var stringBuilder = new StringBuilder();
            using var sw = new StringWriter(stringBuilder);
            using var writer = new JsonTextWriter(sw);
            var serializer = CreateJsonSerializer();
            serializer.Serialize(writer, body);
            // The JSON is sent with an application/json media type.
            return new StringContent(stringBuilder.ToString(), Encoding.UTF8, "application/json");
        }

        public void Dispose()
        {
            // This disposes the HttpClient passed to the constructor, so that client can't be used
            // afterwards.
            _httpClient?.Dispose();
        }
    }
}
