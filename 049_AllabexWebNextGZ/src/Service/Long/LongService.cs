/*
 * Runs long jobs in the background for a client connected over SignalR. Start checks the
 * connection, then Execute creates a LongTaskInfo and a CancellationTokenSource and registers them
 * under the task id. It runs the job on a fresh DI scope whose session accessor holds the client's
 * user session. Finish caches a copy of the outcome in session storage and pushes it to the
 * client. Cancel signals a job's token, and GetLongTaskWithCleanupAsync reads and removes the
 * cached result.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Core.Hub;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Core.WebNext.Services.Long;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Service.Long
{
	public class LongService
	{
		private const string SIGNALR_METHOD = "LongTaskInfo";

		private readonly ISessionStorage m_sessionStorage;
		private readonly IUserSessionStorage m_userSessionStorage;
		private readonly ILogger<LongService> m_logger;
		/// <summary>
		/// Maps a task id to its task and token source; an entry is added before the task starts
		/// and removed in the job's finally block.
		/// </summary>
		private readonly ConcurrentDictionary<string, Tuple<Task, CancellationTokenSource>> m_tasks;
		private readonly IServiceScopeFactory m_serviceScopeFactory;
		private readonly WebErrorHelper m_errorHelper;

		public LongService(IUserSessionStorage userSessionStorage, IServiceScopeFactory serviceScopeFactory, ILogger<LongService> logger,
			ISessionStorage sessionStorage, WebErrorHelper errorHelper)
		{
			m_serviceScopeFactory = serviceScopeFactory;
			m_sessionStorage = sessionStorage;
			m_errorHelper = errorHelper;

			m_userSessionStorage = userSessionStorage;
			m_logger = logger;
			m_tasks = new ConcurrentDictionary<string, Tuple<Task, CancellationTokenSource>>();
		}

		/// <summary>
		/// The accessor is filled before T is resolved from the same scope, and the synthetic
		/// HttpContext exposes that scope as RequestServices.
		/// </summary>
		private async Task<T> GetRequiredService<T>(IServiceScope serviceScope, string clientId)
		{
			var sessionAccessor = serviceScope.ServiceProvider.GetRequiredService<IUserSessionAccessor>();
			var userSession = await UserSession.GetCurrentUserAsync(clientId, m_logger, m_userSessionStorage);
			sessionAccessor.UserSession = userSession;
			sessionAccessor.HttpContext = new DefaultHttpContext
			{
				RequestServices = serviceScope.ServiceProvider
			};

			return serviceScope.ServiceProvider.GetRequiredService<T>();
		}

		private LongTaskInfo Execute<T>(Func<T, LongTaskInfo, CancellationTokenSource, Task> action, string clientId)
		{
			var longTaskInfo = new LongTaskInfo();
			// This source is shared by the dictionary entry and the job, and it is disposed when
			// the job ends.
			var cts = new CancellationTokenSource();
			// An async lambda here yields Task<Task>; the stored task completes at the
			// first await, not when the job ends.
			var task = new Task<Task>(async () =>
			{
				try
				{
					// Each job gets its own scope, disposed when the job ends, so scoped services
					// are not shared between jobs.
					using var serviceScope = m_serviceScopeFactory.CreateScope();
					var service = await GetRequiredService<T>(serviceScope, clientId);
					await action(service, longTaskInfo, cts);
				}
				catch (Exception e)
				{
					// Cancellation is expected and not logged; any failure still clears cached
					// data for the task before a connected client is told of the error.
					if (e is not TaskCanceledException)
					{
						m_logger.LogError(e, "Failed to execute LongTaskInfo. TaskId: {TaskId}", longTaskInfo.Id);
					}
					await RemoveSessionData(longTaskInfo.Id, clientId);
					// A set ErrorInfo means the error was already reported, so a second report is
					// skipped; nothing is sent once the client has disconnected.
					if (longTaskInfo.ErrorInfo == null && SignalRHub.GetClientProxy(clientId) != null)
					{
						longTaskInfo.ErrorInfo = m_errorHelper.CreateError(e);
						await Finish(longTaskInfo, clientId);
					}
				}
				finally
				{
					cts.Dispose();
					RemoveTask(longTaskInfo.Id);
				}
			}, cts.Token);

			// Registration happens before the task starts, so RemoveTask always runs after
			// AddTask.
			AddTask(longTaskInfo.Id, task, cts);
			// The token given to the Task constructor only stops a start that is already
			// cancelled; after this call, cancellation reaches the job only through cts.
			task.Start();
			return longTaskInfo;
		}

		/// <summary>
		/// Unknown or finished ids are ignored, and ObjectDisposedException from a source that a
		/// finishing job has just disposed is swallowed.
		/// </summary>
		public void Cancel(string taskId)
		{
			if (taskId == null)
			{
				return;
			}

			if (m_tasks.TryGetValue(taskId, out var cancellationData))
			{
				try
				{
					cancellationData.Item2.Cancel();
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>
		/// Reading a result also removes it, so a second call for the same task returns the cached
		/// value only once. A read that finds nothing removes nothing: the task may be storing its
		/// result at that moment.
		/// </summary>
		public async Task<LongTaskInfo?> GetLongTaskWithCleanupAsync(string taskId, string clientId)
		{
			// Starting true means an exception from GetAsync still triggers removal in finally.
			var found = true;
			try
			{
				var longTaskInfo = await m_sessionStorage.GetAsync<LongTaskInfo>(clientId, taskId);
				found = longTaskInfo != null;
				return longTaskInfo;
			}
			finally
			{
				if (found)
					await RemoveSessionData(taskId, clientId);
			}
		}

		/// <summary>
		/// Failures are logged, not thrown, so cleanup inside catch or finally blocks does not
		/// replace the original outcome.
		/// </summary>
		private async Task RemoveSessionData(string taskId, string clientId)
		{
			if (taskId == null)
			{
				return;
			}

			try
			{
				await m_sessionStorage.RemoveAsync(clientId, taskId);
			}
			catch (Exception ex)
			{
				m_logger.LogError(ex, "{ErrorMessage} TaskId: {TaskId}, ClientId: {ClientId}", "Failed to cleanup session data.", taskId, clientId);
			}
		}

		private void RemoveTask(string taskId)
		{
			if (taskId == null)
			{
				return;
			}

			if (!m_tasks.TryRemove(taskId, out var _))
			{
				m_logger.LogError("failed to remove task {TaskId}", taskId);
			}
		}

		private void AddTask(string longTaskId, Task task, CancellationTokenSource cts)
		{
			if (!m_tasks.TryAdd(longTaskId, Tuple.Create(task, cts)))
			{
				m_logger.LogError("failed to add task {TaskId}", longTaskId);
			}
		}

		/// <summary>
		/// Sends a new LongTaskInfo copied from the current fields. Throwing when the client is
		/// gone hands the case to Execute's catch.
		/// </summary>
		private async Task Finish(LongTaskInfo longTaskInfo, string clientId)
		{
			var connectionInfo = SignalRHub.GetClientProxy(clientId);
			if (connectionInfo != null)
			{
				var cacheData = new LongTaskInfo
				{
					Id = longTaskInfo.Id,
					Canceled = longTaskInfo.Canceled,
					Created = longTaskInfo.Created,
					ErrorInfo = longTaskInfo.ErrorInfo,
					HtmlResult = longTaskInfo.HtmlResult,
					Result = longTaskInfo.Result,
					Progress = longTaskInfo.Progress
				};

				// Caching before sending makes the result readable as soon as the message arrives.
				await m_sessionStorage.PutAsync(clientId, cacheData.Id, cacheData);

				await connectionInfo.SendAsync(SIGNALR_METHOD, cacheData);
			}
			else
			{
				throw new InvalidOperationException("Клиентское подключение не найдено.");
			}
		}

		/// <summary>
		/// Throws at once if the client is not connected. Otherwise the job runs taskFactory with
		/// its token, and Finish always runs with either the result or an error.
		/// </summary>
		public LongTaskInfo Start<T, TResult>(Func<T, CancellationToken, Task<TResult>> taskFactory, string clientId)
		{
			if (SignalRHub.GetClientProxy(clientId) == null)
			{
				throw new InvalidOperationException("Клиентское подключение не найдено.");
			}

			return Execute<T>(async (model, taskInfo, cts) =>
			{
				try
				{
					taskInfo.Result = await taskFactory(model, cts.Token);
				}
				catch (Exception ex)
				{
					// Failures, cancellation included, become ErrorInfo so that Finish still
					// reports them.
					taskInfo.ErrorInfo = m_errorHelper.CreateError(ex);
				}
				finally
				{
					await Finish(taskInfo, clientId);
				}
			}, clientId);
		}
	}
}
