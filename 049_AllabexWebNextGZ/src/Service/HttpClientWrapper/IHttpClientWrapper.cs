/*
 * Contract the services depend on: a GET or a POST to a relative path, with the reply deserialized
 * to T.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Service.HttpClientWrapper
{
    public interface IHttpClientWrapper
    {
        Task<T> GetAsync<T>(string method, CancellationToken cancellationToken);
        Task<T> PostAsync<T>(string method, HttpContent content, CancellationToken cancellationToken);
    }
}
