using System;
using System.Net;
using System.ServiceModel;

namespace Allabex.WebNext.GZ.Service.RtsZmo
{
	public abstract class BaseWebServiceClient
	{
		/// <summary>
		/// Url для обращений к сервису
		/// </summary>
		protected readonly string WebServiceUrl;

		/// <summary>
		/// Прокси для WebProxy для подключения по http ssl
		/// </summary>
		private readonly IWebProxy Proxy;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="webServiceUrl">URL сервиса для выполнения http запросов должен быть установлен</param>
		/// <param name="proxy">Прокси: IWebProxy, WebProxy</param>
		/// <exception cref="InvalidOperationException">Выбрасывается, если параметр webServiceUrl будет равен null или String.Empty</exception>
		protected BaseWebServiceClient(string webServiceUrl, IWebProxy proxy = null)
		{
			// Only null or empty is rejected here. A relative or malformed URL passes this check
			// and later fails in GetSecurityMode, where new Uri throws UriFormatException.
			if (string.IsNullOrEmpty(webServiceUrl)) {
				throw new InvalidOperationException("BaseAddress must be set");
			}
			Proxy = proxy;
			WebServiceUrl = webServiceUrl;
		}

		/// <summary>
		/// Возвразает дефолтный binding
		/// </summary>
		/// <param name="sendTimeoutMin">Таймаут на отправку сообщения, в миннутах. По умочанию 20 мин</param>
		protected BasicHttpBinding CreateDefaultHttpBinding(double sendTimeoutMin = 20)
		{
			var httpBinding = new BasicHttpBinding
			{
				Security = new BasicHttpSecurity
				{
					Mode = GetSecurityMode(WebServiceUrl),
					Transport =
							new HttpTransportSecurity()
							{
								ProxyCredentialType = CurrentProxyCredentialType,
								ClientCredentialType = HttpClientCredentialType.None,
							}
				}
			};

			// Only a WebProxy supplies an address. Any other IWebProxy is ignored, and with the
			// default proxy turned off the binding then connects directly.
			httpBinding.ProxyAddress = Proxy is WebProxy webProxy ? webProxy.Address : null;
			httpBinding.UseDefaultWebProxy = false;

			httpBinding.CloseTimeout = TimeSpan.FromMinutes(3);
            httpBinding.OpenTimeout = TimeSpan.FromMinutes(3);
            httpBinding.SendTimeout = TimeSpan.FromMinutes(sendTimeoutMin);
			// Both limits are 1 GiB (1024 * 1024 * 1024). In buffered transfer mode WCF requires
			// MaxBufferSize to equal MaxReceivedMessageSize, so change them together.
			httpBinding.MaxBufferSize = 1024 * 1024 * 1024;
			httpBinding.MaxReceivedMessageSize = 1024 * 1024 * 1024;
			// 1024 * 512 = 512 KiB.
			httpBinding.MaxBufferPoolSize = 1024 * 512;
			httpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;

			return httpBinding;
		}

		/// <summary>
		/// NTLM is the result unless the proxy holds a NetworkCredential with a blank user name. No
		/// proxy at all also gives NTLM.
		/// </summary>
		private HttpProxyCredentialType CurrentProxyCredentialType
		{
			get
			{
				var proxy = Proxy as WebProxy;
				var proxyCredential = proxy?.Credentials as NetworkCredential;
				if (proxyCredential != null && string.IsNullOrWhiteSpace(proxyCredential.UserName)) {
					return HttpProxyCredentialType.None;
				}

				return HttpProxyCredentialType.Ntlm;
			}
		}

		private BasicHttpSecurityMode GetSecurityMode(string url)
		{
			var uri = new Uri(url);
			// Only https gets transport security. Any other scheme is sent unencrypted.
			return uri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
		}
	}
}
