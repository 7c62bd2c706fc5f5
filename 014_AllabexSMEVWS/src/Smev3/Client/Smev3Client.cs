/*
 * Adapts the generic SOAP HTTP client to SMEV 3 message exchange by working out which protocol
 * version the service speaks. After the base initialization, the service description's target
 * namespace is matched against the three known message-exchange namespaces, and the result is
 * stored on the client. From then on, every response and request record the client builds is
 * stamped with that version. The version is set only during initialization, so anything built
 * before it carries the enum's default value.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Serialization.Json;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.WS.SOAP.Client;
using Allabex.SMEV.WS.WSDL;

namespace Allabex.SMEV.WS.Smev3.Client
{
	public record Smev3ClientDeps(IHttpClientFactory HttpClientFactory) : SoapHttpClientDeps(HttpClientFactory);

	public class Smev3Client : SoapHttpClient<Smev3ClientDeps, SoapRequest, Smev3Response, Smev3RequestInfo>
	{
		public const string NAMESPACE_SMEV_3_1_1 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.1";
		public const string NAMESPACE_SMEV_3_1_2 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.2";
		public const string NAMESPACE_SMEV_3_1_3 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.3";

		public Smev3Version Smev3Version { get; private set; }

		public Smev3Client(Smev3ClientDeps deps) : base(deps)
		{
		}

		public override async Task InitWebServiceAsync(WebServiceUri uri, CancellationToken ct)
		{
			await base.InitWebServiceAsync(uri, ct);
			// Runs after the base initialization so the namespace is read from the description in
			// its state after that call; an unknown namespace makes initialization fail here.
			this.DetectSmev3Version();
		}

		/// <summary>
		/// Matches the exact namespace string, so a namespace ending in /1.2 gives V_1_2. Any other
		/// value, including one that differs only in letter case or a trailing slash, throws
		/// NotSupportedException.
		/// </summary>
		private void DetectSmev3Version()
		{
			string targetNamespace = this.WebServiceDescription.TargetNamespace;
			switch (targetNamespace)
			{
				case NAMESPACE_SMEV_3_1_1:
					this.Smev3Version = Smev3Version.V_1_1;
					break;
				case NAMESPACE_SMEV_3_1_2:
					this.Smev3Version = Smev3Version.V_1_2;
					break;
				case NAMESPACE_SMEV_3_1_3:
					this.Smev3Version = Smev3Version.V_1_3;
					break;
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Keeps everything the base response holds and only adds the version found at
		/// initialization.
		/// </summary>
		protected override Smev3Response GetResponse(SoapVersion soapVersion, SendResult result)
		{
			Smev3Response response = base.GetResponse(soapVersion, result);
			response.Smev3Version = this.Smev3Version;
			return response;
		}

		protected override Smev3RequestInfo GetRequestInfo(
			SoapRequest request,
			WebServiceDescription.OperationInfo operationInfo,
			Smev3Response response,
			DateTime requestDate,
			DateTime responseDate)
		{
			Smev3RequestInfo requestInfo = base.GetRequestInfo(request, operationInfo, response, requestDate, responseDate);
			requestInfo.Smev3Version = Smev3Version;
			return requestInfo;
		}
	}

	[Serializable]
	public class Smev3RequestInfo : SoapRequestInfo
	{
		public Smev3Version Smev3Version { get; internal set; }
	}

	[Serializable]
	[JsonSerializable]
	public class Smev3Response : SoapResponse
	{
		public Smev3Version Smev3Version { get; set; }
	}
}
