/*
 * Removes task scheduler categories: after model validation and an authentication check that
 * yields a session id, it passes the request's links and the configured URL to the remote adapter
 * and returns OK. Any adapter failure is logged and replaced by a localized soft exception.
 */
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
	/// <summary>
	/// Контроллер планировщика задач
	/// </summary>
	public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
	{
		public async Task<IActionResult> RemoveCategory([FromBody] ChangeCategoryRequestDto requestDto, CancellationToken cancellationToken)
		{
			IActionResult result;

			if (!ModelState.IsValid)
			{
				result = ModelStateError();
			}
			else
			{
				// This call sits outside the try, so anything it throws passes through unwrapped.
				string sessionId = await CheckAuthenticated(cancellationToken);

				try
				{
					await m_remoteTaskSchedulerAdapter.RemoveAsync(m_settings.Url, requestDto.Links, sessionId, cancellationToken)
						.ConfigureAwait(false);

					result = Ok();
				}
				catch (Exception ex)
				{
					Logger.LogError(ex, ex.Message);

					// The original exception reaches only the log, not the caller.
					throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_удалении_категорий_задач_планировщика);
				}
			}

			return result;
		}
	}
}
