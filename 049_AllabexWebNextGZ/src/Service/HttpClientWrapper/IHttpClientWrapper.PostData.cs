/*
 * Declares a client that calls a named method by GET, or by POST with HTTP content, and returns a
 * typed result.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Service.HttpClientWrapper;

public interface IHttpClientWrapper
{
    Task<T> GetAsync<T>(string method, CancellationToken cancellationToken);
    Task<T> PostAsync<T>(string method, HttpContent data, CancellationToken cancellationToken);
}
