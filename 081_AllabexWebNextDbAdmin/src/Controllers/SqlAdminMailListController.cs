/*
 * Exposes the mail list of a selected server node. It loads the node's messages, reporting
 * progress over SignalR, and marks or deletes the messages listed in a request. Each action passes
 * the node from the request to the shared SqlAdminMailListInnerModel.
 */
using Allabex.Core.DomainObjects;
using Allabex.MailService.Common;
using Allabex.WebNext.Core;
using Allabex.WebNext.DbAdmin.Dto;
using Allabex.WebNext.DbAdmin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace Allabex.WebNext.DbAdmin.Controllers
{
	public class SqlAdminMailListController : BaseSqlAdminController
	{
		private readonly SqlAdminMailListInnerModel m_sqlAdminMailListInnerModel;

		public SqlAdminMailListController(SqlAdminMailListInnerModel sqlAdminMailListInnerModel,
			SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor)
		{
			m_sqlAdminMailListInnerModel = sqlAdminMailListInnerModel;
		}

		public async Task<MessagesProxyResponseDto> LoadMessageListOutcome([FromBody] DbListNodeBranchDataRequestDto requestDto, CancellationToken cancellationToken)
		{
			// Any failure while loading is logged and turned into an error response rather than
			// thrown, so this action always returns a MessagesProxyResponseDto.
			try
			{
				var messages = await m_sqlAdminMailListInnerModel.LoadMessageListAsync(requestDto.node, SignalR_Progress, cancellationToken);
				return ProxyStoreResponse<List<MailData>, ErrorInfo, MessagesProxyResponseDto>.CreateSuccessResponse(messages);
			}
			catch (Exception ex)
			{
				var error = await CreateAndLogError(ex, "Ошибка выполнения операции", "");
				return ProxyStoreResponse<List<MailData>, ErrorInfo, MessagesProxyResponseDto>.CreateErrorResponse(error);
			}
		}

		/// <summary>
		/// Unlike loading, this action and DeleteMessages have no try block, so exceptions from the
		/// inner model reach the caller unchanged.
		/// </summary>
		public async Task<SaveResult> MarkMessagesToDelete([FromBody] DbMailListRequestDto requestDto, CancellationToken cancellationToken)
		{
			return await m_sqlAdminMailListInnerModel.MarkMessagesToDeleteAsync(requestDto.node, requestDto.messages, cancellationToken);
		}

		public async Task<SaveResult> DeleteMessages([FromBody] DbMailListRequestDto requestDto, CancellationToken cancellationToken)
		{
			return await m_sqlAdminMailListInnerModel.DeleteMessagesAsync(requestDto.node, requestDto.messages, cancellationToken);
		}
	}
}
