using System.Net.Http;

namespace Allabex.SMEV.WS.SOAP.Client
{
    /// <summary>
    ///  Зависимости для SOAP клиента использующего нативный HTTP клиент.
    /// </summary>
    public record SoapHttpClientDeps(IHttpClientFactory HttpClientFactory): SoapClientDeps
    {
        /// <summary>
        /// Replaces the generated positional property and is initialized from the constructor
        /// parameter.
        /// </summary>
        public IHttpClientFactory HttpClientFactory { get; init; } = HttpClientFactory;
    }
}
