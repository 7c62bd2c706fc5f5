/*
 * Hosted job that imports one SMEV 3 message from a file and processes it. The file is read and
 * checked to be a SOAP message. The local name of the first body element decides whether it is
 * saved as an incoming request (GetRequestResponse) or an incoming response (GetResponseResponse),
 * through a transport for the configured database. The saved record's link goes to the shared
 * InputMessageProcessingRunner. The application is stopped after the import completes, so the
 * process performs this single import and exits.
 */
using Allabex.SMEV.Service2.CommandLine;

namespace Allabex.SMEV.Service2.SmevService
{
	using System.Text;
	using System.IO;
	using System.Threading;
	using System.Threading.Tasks;
	using DomainObjects.Smev3;
	using Microsoft.Extensions.Hosting;
	using Serilog;
	using Utils.Extensions;
	using WS.Smev3;
	using WS.Smev3.Client;
	using WS.Smev3.Wrapper;
	using WS.SOAP;

	internal class LoadSmev3MessageService : BackgroundService
	{
		private readonly IHostApplicationLifetime m_hostApplicationLifetime;

		private readonly LoadSmev3MessageOptions m_options;
		private readonly InputMessageProcessingRunner m_runner;
		private readonly GetSmev3Transport m_getSmev3Transport;

		public LoadSmev3MessageService(
			IHostApplicationLifetime hostApplicationLifetime,
			LoadSmev3MessageOptions options,
			InputMessageProcessingRunner runner,
			GetSmev3Transport getSmev3Transport)
		{
			m_hostApplicationLifetime = hostApplicationLifetime;
			m_options = options;
			m_runner = runner;
			m_getSmev3Transport = getSmev3Transport;
		}

		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			Log.Information("Load SMEV 3 message: " + m_options.FileName);
			await LoadSmev3MessageAsync(m_options.FileName, EncodingExtension.UTF8, stoppingToken).ConfigureAwait(false);

			m_hostApplicationLifetime.StopApplication();
		}

		private async Task LoadSmev3MessageAsync(string fileName, Encoding encoding, CancellationToken cancellationToken)
		{
			var fileContent = File.ReadAllText(fileName, encoding);
			fileContent = fileContent.RemoveEncodingPreamble(Encoding.UTF8);

			var isSoapString = SoapHelper.IsSoapString(fileContent);
			// A file that is not a SOAP message ends the import with a log entry only: no
			// transport is built and nothing is saved or processed.
			if (!isSoapString)
			{
				Log.Information("File is not SOAP message.");
				return;
			}

			var soapEnvelope = SoapHelper.GetSoapEnvelope(fileContent, out var soapVersion);
			// Only the first element of the SOAP body is inspected; its local name and detected
			// SMEV 3 version drive everything that follows.
			var soapBodyElement = soapEnvelope.Body.Any[0];
			var smev3Version = Smev3Helper.GetSmev3Version(soapBodyElement);

			// The wrapper receives the decoded text encoded back to bytes with the same encoding,
			// together with the detected SOAP and SMEV 3 versions.
			var response = new Smev3Response
			{
				Encoding = encoding,
				Response = encoding.GetBytes(fileContent),
				SoapVersion = soapVersion,
				Smev3Version = smev3Version
			};

			int linkInputMessage;
			switch (soapBodyElement.LocalName)
			{
				case "GetRequestResponse":
					linkInputMessage = await GetRequestResponseAsync(response).ConfigureAwait(false);
					break;

				case "GetResponseResponse":
					linkInputMessage = await GetResponseResponseAsync(response).ConfigureAwait(false);
					break;

				// Any other body element is logged by name, and the import ends without saving or
				// processing.
				default:
					Log.Information($"ElementLocalName: {soapBodyElement.LocalName}.");
					return;
			}

			// When parsing failed, the helpers return link 0, and the runner skips it, so nothing
			// is processed.
			await InputMessageProcessingAsync(linkInputMessage, cancellationToken).ConfigureAwait(false);
		}

		private async Task InputMessageProcessingAsync(int linkInputMessage, CancellationToken cancellationToken)
		{
			await m_runner.RunAsync(m_options.DbConnectionName, linkInputMessage, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Parses the response, converts it into an incoming request record for the configured SMEV
		/// 3 environment type, saves it through a new transport, and returns the record's Link.
		/// Returns 0 when the wrapper yields null.
		/// </summary>
		private async Task<int> GetRequestResponseAsync(Smev3Response response)
		{
			var getRequestResponse = Smev3ClientWrapper.GetRequestResponse(response);
			if (getRequestResponse == null)
			{
				Log.Information("Failure GetRequestResponse.");
				return 0;
			}

			var transport = GetSmev3Transport();

			var requestSave = SmevWorkers.Smev3.GetRequestWorker.GetSmev3InRequestSave(getRequestResponse, m_options.Smev3EnvType);
			await transport.InputRequestSaveAsync(requestSave).ConfigureAwait(false);

			Log.Information($"Incoming request ID: {requestSave.Link}.");
			return requestSave.Link;
		}

		/// <summary>
		/// Same flow as GetRequestResponseAsync for incoming responses: parse, convert, save, and
		/// return Link, or 0 when parsing yields null.
		/// </summary>
		private async Task<int> GetResponseResponseAsync(Smev3Response response)
		{
			var getResponseResponse = Smev3ClientWrapper.GetResponseResponse(response);
			if (getResponseResponse == null)
			{
				Log.Information("Failure GetResponseResponse.");
				return 0;
			}

			var transport = GetSmev3Transport();

			var responseSave = SmevWorkers.Smev3.GetResponseWorker.GetSmev3InResponseSave(getResponseResponse, m_options.Smev3EnvType);
			await transport.InputResponseSaveAsync(responseSave).ConfigureAwait(false);

			Log.Information($"Incoming response ID: {responseSave.Link}.");
			return responseSave.Link;
		}

		/// <summary>
		/// A new transport is created on every call from the connection settings resolved by the
		/// configured connection name.
		/// </summary>
		private Smev3Transport GetSmev3Transport()
		{
			var connectionSettigns = DbConnectionHelper.GetConnectionSettings(m_options.DbConnectionName);
			return m_getSmev3Transport(connectionSettigns);
		}
	}
}
