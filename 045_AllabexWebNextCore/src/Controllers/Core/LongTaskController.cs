/*
 * Starts long-running tasks through LongTaskRunner and delivers each task's LongTaskInfo to the
 * client in one of two ways: a SignalR push, or a session-storage record keyed by ClientId and
 * task Id that the client polls. Start picks the mode and runs the task factory with a
 * cancellation token. A continuation records the result or error and calls Finish. Polling hands
 * back finished records and deletes them, while Cancel removes the record and stops the task
 * through the runner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.ServicesLong;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers.Core
{
	[Route("~/[controller]")]
	public class LongTaskController : BaseController
	{
		protected readonly ISessionStorage SessionStorage;
		protected readonly ILongTaskRunner LongTaskRunner;
		/// <summary>
		/// Client-side method name that SignalR invokes with the finished LongTaskInfo.
		/// </summary>
		private const string SIGNALR_METHOD = "LongTaskInfo";

		public LongTaskController(ISessionStorage sessionStorage, ILongTaskRunner longTaskRunner, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
			 : base(loggerFactory, userSessionAccessor)
		{
			SessionStorage = sessionStorage;
			LongTaskRunner = longTaskRunner;
		}

		/// <summary>
		/// Marks the task completed and delivers it. Failures are only logged, because Start calls
		/// this from a continuation without awaiting it.
		/// </summary>
		protected async Task Finish(LongTaskInfo longTaskInfo)
		{
			try
			{
				longTaskInfo.Completed = true;
				if (longTaskInfo.Polling)
				{
					// Сохраняем результат вычисления в Storage
					LongTaskInfo? currentLongTaskInfo = SessionStorage.Get<LongTaskInfo>(ClientId, longTaskInfo.Id);// т.к. отмена может произойти в любой момент, надо проверить наличие задачи в сторадже

					// Cancel deletes the record, so writing only when one still exists keeps a
					// cancelled task from reappearing in storage.
					if (currentLongTaskInfo != null)
					{
						await SessionStorage.PutAsync(ClientId, longTaskInfo.Id, longTaskInfo);
					}
				}
				else
				{
					// Сервер передает события в SignalR-клиент
					IClientProxy? clientProxy = SignalRHub.GetClientProxy(ClientId);
					if (clientProxy != null)
						await clientProxy.SendAsync(SIGNALR_METHOD, longTaskInfo);
					else // Если SignalR-клиент не подключен, резервируем результат 
						await SessionStorage.PutAsync(ClientId, longTaskInfo.Id, longTaskInfo);
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, "finish exception");
			}
		}

		[HttpPost("~/[controller]/[action]")]
		public async Task<ActionResult<LongTaskInfo>> Polling([FromBody] IdStringRequestDto idDto)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				String id = idDto.id;

				// Данные в storage. 
				LongTaskInfo? taskInfo = await SessionStorage.GetAsync<LongTaskInfo>(ClientId, id);
				if (taskInfo != null)
				{
					// Забираем и удаляем из Storage информацию о выполненных задачах
					if (taskInfo.Completed || taskInfo.Canceled)
						await SessionStorage.RemoveAsync(ClientId, id);
				}
				else // Если записи нет, значит задача в работе (промежуточный статус)
				{
					taskInfo = new LongTaskInfo()
					{
						Id = id,
						Polling = true,
					};
				}

				return taskInfo;
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, "polling exception");
				// Errors still produce a LongTaskInfo, here with only Description set and no Id.
				return
					new LongTaskInfo()
					{
						Description = "polling exception"
					};
			}
		}

		[HttpPost("~/[controller]/[action]")]
		public async Task<ActionResult<LongTaskInfo>> Cancel([FromBody] IdStringRequestDto idDto)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			try
			{
				String id = idDto.id;

				// Данные в storage
				LongTaskInfo? taskInfo = SessionStorage.Get<LongTaskInfo>(ClientId, id);
				if (taskInfo != null)
				{
					// The flag only reaches the returned object, since the stored record is
					// deleted on the next line.
					taskInfo.Canceled = true;
					await SessionStorage.RemoveAsync(ClientId, id);
				}

				// Умирание задачи
				LongTaskRunner.Cancel(id);

				// This is null when no record exists, as for a push-mode task.
				return taskInfo;
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, "calcel task exception");
				return
					new LongTaskInfo()
					{
						Description = "calcel task exception"
					};
			}
		}

		[HttpPost("~/[controller]/[action]")]
		public async Task<LongTaskInfo> Start<T>(Func<CancellationToken, Task<T>> taskFactory, bool polling, String? message)
		{
			if (!polling)
			{
				// With no SignalR connection at start, delivery switches to polling, because a
				// push could not reach the client.
				polling = (SignalRHub.GetClientProxy(ClientId) == null);
			}

			// Страт задачи
			LongTaskInfo lti = LongTaskRunner.Execute((lts, cts) =>
			  taskFactory(cts.Token)
				.ContinueWith(
					task =>
					{
						if (task.IsFaulted && task.Exception != null)
						{
							lts.ErrorInfo = ErrorManager.CreateError(task.Exception);
						}
						else if (task.IsCompletedSuccessfully)
						{
							lts.Result = task.Result;
						}

						// Not awaited; Finish catches and logs its own exceptions.
						Finish(lts);
					},
				cts.Token // при отмене задачи, нет вызова тела ContinueWith и нет отправки сигнала.
				), message, polling
			);

			// Сохраняем токен
			if (lti.Polling)
			{
				// Storing the initial record lets Finish's existence check pass, so the result can
				// later be written for polling.
				await SessionStorage.PutAsync(ClientId, lti.Id, lti);
			}

			return lti;
		}
	}
}
