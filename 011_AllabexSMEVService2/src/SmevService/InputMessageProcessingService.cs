/*
 * Hosted job that takes the comma-separated input message links from its options, processes them
 * in one call to the runner, and then stops the whole application. The links are parsed once, when
 * the job starts.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.SMEV.Service2.CommandLine;
using Microsoft.Extensions.Hosting;

namespace Allabex.SMEV.Service2.SmevService
{
	using System.Threading;
	using System.Threading.Tasks;
	using Serilog;

	internal class InputMessageProcessingService : BackgroundService
	{
		private readonly IHostApplicationLifetime m_hostApplicationLifetime;

		private readonly InputMessageProcessingOptions m_options;
		private readonly InputMessageProcessingRunner m_runner;

		public InputMessageProcessingService(
			IHostApplicationLifetime hostApplicationLifetime,
			InputMessageProcessingOptions options,
			InputMessageProcessingRunner runner)
		{
			m_hostApplicationLifetime = hostApplicationLifetime;
			m_options = options;
			m_runner = runner;
		}

		protected override async Task ExecuteAsync(CancellationToken stoppingToken)
		{
			Log.Information("Links: " + m_options.LinksInputMessage);
			var links = GetLinks(m_options.LinksInputMessage);

			await m_runner
				.RunAsync(m_options.DbConnectionName, links, stoppingToken)
				.ConfigureAwait(false);

			// The application is stopped only after the runner has handled every link.
			m_hostApplicationLifetime.StopApplication();
		}

		private static List<int> GetLinks(string links)
		{
			// Entries that do not parse as int are dropped without error. int.TryParse accepts
			// surrounding spaces, so "12, x, 15" yields [12, 15], and "0" is kept here but ignored
			// by the runner.
			var result = links.Split(',')
				.Select(intString =>
				{
					var success = int.TryParse(intString, out var number);
					return (value: number, success);
				})
				.Where(pair => pair.success)
				.Select(pair => pair.value)
				.ToList();

			return result;
		}
	}
}
