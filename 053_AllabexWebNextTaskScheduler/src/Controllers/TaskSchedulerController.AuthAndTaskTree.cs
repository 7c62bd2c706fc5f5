/*
 * Exposes event-log cleanup for one remote scheduler task, and gets the access token every remote
 * call needs. The token comes from login credentials kept in session storage under
 * AUTH_CONFIG_STORAGE_KEY. GetAuthConfig reads those credentials, CheckAuthenticated rejects a
 * missing config, and GetAccessTokenAsync exchanges the credentials for a token through the
 * adapter. GetTaskTreeAsync loads the scheduler tree as polymorphic JSON, and GetTasksData
 * flattens task nodes from that tree into TaskData objects for the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.Exceptions;
using Allabex.Core.Security;
using Allabex.Core.Tree;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Json;
using Allabex.Reflection;
using Allabex.Services.Common.Models;
using Allabex.Utilities;
using Allabex.Core.WebNext.Controllers;
using Allabex.TaskSchedulerService.Client.Configuration;
using Allabex.TaskSchedulerService.Common;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Responses;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Allabex.WebNext.TaskScheduler.Models;
using Allabex.WebNext.TaskScheduler.Providers;
using Allabex.WebNext.TaskScheduler.Dto;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
    public partial class TaskSchedulerController
        : BaseAdapterController<RemoteTaskSchedulerAdapter>
    {
        /// <summary>
        /// Очистка журнала событий заданий.
        /// </summary>
        public async Task<IActionResult> CleanEventLog([FromBody] TaskRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            // Invalid input is answered here, before any session read or remote call.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The token is fetched outside the try block. Missing session data or refused
            // credentials therefore propagate with their own exceptions instead of being replaced
            // by the generic cleanup message.
            string accessToken = await CheckAuthenticated(cancellationToken);

            try
            {
                // The scheduler address comes from settings and the task comes from the request's
                // TaskLink. Caller cancellation is passed through.
                await m_remoteTaskSchedulerAdapter.CleanEventLogAsync(m_settings.Url, requestDto.TaskLink, accessToken,
                        cancellationToken)
                    .ConfigureAwait(false);

                return Ok();
            }
            catch (Exception e)
            {
                // The full exception is logged here because the client only receives the localized
                // message thrown next.
                Logger.LogError(e, e.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_очистке_журнала_событий);
            }
        }

        /// <summary>
        /// Проверка на аутентификацию.
        /// </summary>
        private async Task<string> CheckAuthenticated(CancellationToken cancellationToken)
        {
            // GetAuthConfig already throws when the session key is absent, so a null here means
            // the key exists but holds no value.
            AuthenticateRequestDto config = await GetAuthConfig();

            if (config == null)
            {
                throw new SoftException(LocalizableResources.TaskSchedulerController_CheckAuthenticated_Отсутствуют_данные_для_авторизации);
            }

            // A new token is requested on every call, and nothing in this code caches it.
            return await GetAccessTokenAsync(config.Login, config.Password, cancellationToken);
        }

        /// <summary>
        /// Получить accessToken.
        /// </summary>
        /// <param name="login">Логин.</param>
        /// <param name="password">Пароль.</param>
        /// <param name="cancellationToken">Токен отмены операции в асинхронном режиме.</param>
        /// <returns>accessToken.</returns>
        private async Task<string> GetAccessTokenAsync(string login, string password, CancellationToken cancellationToken)
        {
            RemoteTaskSchedulerOutcome result = await m_remoteTaskSchedulerAdapter.GetAccessTokenAsync(m_settings.Url,
                login, password, cancellationToken).ConfigureAwait(false);

            // The cast assumes the adapter places a TokenResponseModel in Result. Any other type
            // throws InvalidCastException.
            var tokenResponseModel = (TokenResponseModel)result.Result;

            if (tokenResponseModel.AccessToken == null)
            {
                // A null token means the service refused the login. Its message and code are
                // carried into the exception, with the code used as the HTTP status.
                throw new BadHttpRequestException(tokenResponseModel.Message, tokenResponseModel.Code);
            }

            return tokenResponseModel.AccessToken;
        }

        /// <summary>
        /// Получить конфигурацию для удаленного сервиса планировщика.
        /// </summary>
        private async Task<AuthenticateRequestDto> GetAuthConfig()
        {
            // Presence is checked first, so a session without stored credentials gives a specific
            // localized error rather than a default value.
            if (!await m_sessionStorage.ContainsKeyAsync(ClientId, AUTH_CONFIG_STORAGE_KEY))
            {
                throw new SoftException(LocalizableResources.TaskSchedulerController_GetAuthConfig_Отсутствуют_данные_сессии);
            }

            // This read is not cancellable because it passes CancellationToken.None.
            return await m_sessionStorage
                .GetAsync<AuthenticateRequestDto>(UserSession.ClientId, AUTH_CONFIG_STORAGE_KEY, CancellationToken.None)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Получить дерево заданий.
        /// </summary>
        private async Task<ITree<NodeData>> GetTaskTreeAsync(string accessToken, CancellationToken cancellationToken)
        {
            RemoteTaskSchedulerOutcome outcome = await m_remoteTaskSchedulerAdapter
                .LoadTaskSchedulerTreeAsync(m_settings.Url, accessToken, cancellationToken)
                .ConfigureAwait(false);

            // The outcome's Result is expected to be the raw JSON text of a
            // TaskSchedulerTreeOutcome.
            string resultJson = (string)outcome.Result;

            // TypeNameHandling.All makes the deserializer follow type names embedded in the JSON,
            // so nodes return as their concrete data classes. GetTasksData depends on this for its
            // TaskNodeData type test, and NetCoreSerializationBinder decides how those names
            // resolve to types.
            var taskSchedulerTreeOutcome =
                JsonConvert.DeserializeObject<TaskSchedulerTreeOutcome>(resultJson,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.All,
                        SerializationBinder = new NetCoreSerializationBinder()
                    });

            return taskSchedulerTreeOutcome.Tree;
        }

        /// <summary>
        /// Получить данные заданий планировщика, из массива узлов.
        /// </summary>
        /// <param name="nodes">Массив узлов.</param>
        private List<TaskData> GetTasksData(List<INode<NodeData>> nodes)
        {
            var tasksData = new List<TaskData>();

            foreach (INode<NodeData> node in nodes)
            {
                // Nodes holding any other kind of data are skipped, so the result can be shorter
                // than the input. An empty list yields an empty list.
                if (node.Data is not TaskNodeData taskNodeData)
                {
                    continue;
                }

                var triggersData = new List<TriggerData>();

                foreach (ITrigger trigger in taskNodeData.Triggers)
                {
                    // Type holds the runtime class's short name, which lets the receiver tell
                    // trigger kinds apart after serialization.
                    var triggerData = new TriggerData
                    {
                        Trigger = trigger,
                        Type = trigger.GetType().Name
                    };

                    triggersData.Add(triggerData);
                }

                // DateTime.MinValue and DateTime.MaxValue act as "no date" and become null. For
                // example, a LastTime equal to DateTime.MinValue gives lastTime null, while any
                // other date passes through unchanged. The settings value is null when the task
                // has no TaskSettings.
                TaskData taskData = new TaskData
                {
                    link = taskNodeData.Link,
                    allowPerformTask = taskNodeData.AllowPerformTask,
                    name = taskNodeData.Name,
                    description = taskNodeData.Description,
                    enabled = taskNodeData.Enabled,
                    triggersDescription = TaskSchedulerHelper.GetTriggersDescription(taskNodeData.Triggers),
                    nextTime = taskNodeData.NextTime != DateTime.MaxValue &&
                               taskNodeData.NextTime != DateTime.MinValue
                        ? taskNodeData.NextTime
                        : null,

                    lastTime = taskNodeData.LastTime != DateTime.MaxValue &&
                               taskNodeData.LastTime != DateTime.MinValue
                        ? taskNodeData.LastTime
                        : null,

                    lastResult =
                        TaskSchedulerHelper.GetResultLastExecutionAsString(taskNodeData.LastResult),
                    taskId = taskNodeData.TaskID,
                    triggersData = triggersData,
                    settings = taskNodeData.TaskSettings?.GetSettings()
                };

                tasksData.Add(taskData);
            }

            return tasksData;
        }
    }
}
