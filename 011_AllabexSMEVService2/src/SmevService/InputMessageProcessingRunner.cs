/*
 * Processes stored incoming SMEV 3 messages by their integer links. For each link it builds a
 * transport from the named database connection, marks the message as processing, and then creates
 * an InputMessageProcessingWorker through the worker factory. The worker gets a per-message
 * context that writes its session log at once, and the method awaits the worker's work.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.SmevWorkers;
using Allabex.SMEV.Service2.SmevWorkers.Smev3;
using Microsoft.Extensions.Logging;

namespace Allabex.SMEV.Service2.SmevService
{
	using System.Collections.Generic;
	using Serilog;

	public class InputMessageProcessingRunner
	{
		private readonly WorkerFactory m_workerFactory;
		private readonly GetSmev3Transport m_getSmev3Transport;

		public InputMessageProcessingRunner(
			WorkerFactory workerFactory,
			GetSmev3Transport getSmev3Transport)
		{
			m_workerFactory = workerFactory;
			m_getSmev3Transport = getSmev3Transport;
		}

		public async Task RunAsync(string dbConnectionName, List<int> linksInputMessage, CancellationToken ct)
		{
			// A null or empty list is a no-op.
			if (linksInputMessage == null ||
				linksInputMessage.Count == 0)
			{
				return;
			}

			// Links run one after another, each awaited before the next, so an exception from one
			// link stops the loop and leaves the later links unprocessed.
			foreach (var link in linksInputMessage)
			{
				await RunAsync(dbConnectionName, link, ct).ConfigureAwait(false);
			}
		}

		public async Task RunAsync(string dbConnectionName, int linkInputMessage, CancellationToken ct)
		{
			// Zero and negative links are skipped without logging. LoadSmev3MessageService passes
			// 0 when it could not parse a message.
			if (linkInputMessage <= 0)
			{
				return;
			}

			Log.Information($"Input message processing: {linkInputMessage}");
			var transport = GetSmev3Transport(dbConnectionName);
			// The state is set to processing before the worker is created.
			await transport.SetStateToProcessing(linkInputMessage, ct).ConfigureAwait(false);
			var context = new InputMessageProcessingContext(Core.Logging.Loggers.LogDirectory, dbConnectionName, linkInputMessage)
			{
				LogSaveType = Utils.SessionLoggerSaveType.Instantly
			};
			var worker = m_workerFactory.Invoke(typeof(InputMessageProcessingWorker), context);

			await worker.WorkAsync(ct).ConfigureAwait(false);
		}

		private Smev3Transport GetSmev3Transport(string dbConnectionName)
		{
			var connectionSettigns = DbConnectionHelper.GetConnectionSettings(dbConnectionName);
			return m_getSmev3Transport(connectionSettigns);
		}
	}
}
