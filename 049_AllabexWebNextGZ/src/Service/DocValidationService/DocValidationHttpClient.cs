/*
 * Wraps an injected HttpClient for JSON calls. Each method sends a request to a path relative to
 * the client's base address and throws if the status is not a success. It then reads the body as a
 * string and deserializes it with Newtonsoft.Json into the caller's type.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Service.DocValidationService
{
	public class DocValidationHttpClient
	{
		private readonly HttpClient m_httpClient;
		public DocValidationHttpClient(HttpClient httpClient)
			=> m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));

		public async Task<T?> GetAsync<T>(string method, CancellationToken cancellationToken)
		{
			using var response = await m_httpClient.GetAsync(method, cancellationToken);
			// A non-success status throws HttpRequestException here, so an error body is never
			// deserialized into T.
			response.EnsureSuccessStatusCode();

			var result = await response.Content.ReadAsStringAsync(cancellationToken);
			return JsonConvert.DeserializeObject<T>(result);
		}

		public async Task<T?> PostAsync<T>(string method, HttpContent content, CancellationToken cancellationToken)
		{
			using var response = await m_httpClient.PostAsync(method, content, cancellationToken);
			response.EnsureSuccessStatusCode();

			var result = await response.Content.ReadAsStringAsync(cancellationToken);
			return JsonConvert.DeserializeObject<T>(result);
		}
	}
}
