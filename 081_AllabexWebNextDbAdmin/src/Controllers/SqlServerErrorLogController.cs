/*
 * Builds SQL Server error log downloads: either an archive of all error logs or just the current
 * log, both produced by ServerErrorLogInnerModel. General progress goes to the client through
 * SignalR_Progress. Archiving progress goes through ArchiveProgressMessage.
 */
using Allabex.Archiver;
using Allabex.DbAdmin.DomainObjects;
using Allabex.WebNext.Core;
using Allabex.WebNext.DbAdmin.Dto;
using Allabex.WebNext.DbAdmin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;


namespace Allabex.WebNext.DbAdmin.Controllers
{
	public class SqlServerErrorLogController : DbListController
	{
		private readonly ServerErrorLogInnerModel m_serverErrorLogInnerModel;

		public SqlServerErrorLogController(ServerErrorLogInnerModel serverErrorLogInnerModel,
			SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor, DbListInnerModel dbListInnerModel) : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor, dbListInnerModel)
		{
			m_serverErrorLogInnerModel = serverErrorLogInnerModel;
		}

		public Task<GetErrorLogDto> GetServerAllErrorLogs(CancellationToken cancellationToken)
		{
			return m_serverErrorLogInnerModel.CreateAllErrorLogsArchive(SignalR_Progress, ArchiveProgressMessage, cancellationToken);
		}

		public Task<GetErrorLogDto> GetCurrentServerErrorLog(CancellationToken cancellationToken)
		{
			return m_serverErrorLogInnerModel.CreateCurrentErrorLog(SignalR_Progress, ArchiveProgressMessage, cancellationToken);
		}

		/// <summary>
		/// Handles archiving progress events by sending the event's progress value, tagged with the
		/// current RequestId, to the SignalR client of the user's session. Because it is async
		/// void, the code raising the event does not wait for the send to finish.
		/// </summary>
		private async void ArchiveProgressMessage(object sender, ProgressEventArgs e)
		{
			var clientProxy = SignalRHub.GetTypedClientProxy(UserSession.ClientId);
			await clientProxy.ProgressMessage(RequestId, "Архивирование: ", e.Progress);
		}
	}
}
