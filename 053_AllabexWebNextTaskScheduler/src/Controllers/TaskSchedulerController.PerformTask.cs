/*
 * Partial ASP.NET Core controller actions that read and change tasks and categories on a remote
 * task scheduler. Each action checks model state and gets a session id from CheckAuthenticated
 * before anything else, then passes m_settings.Url and that id to the adapter or helper calls.
 * Three of the actions log any exception and rethrow it as a SoftException with a localized
 * message. PerformTask has no such wrapping, so its exceptions reach the caller unchanged.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.DbClient;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.WebNext.TaskScheduler.Dto;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Allabex.WebNext.TaskScheduler.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
    public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
    {
		/// <summary>
		/// Returns the custom settings of the task whose link matches the request, looked up in the
		/// task tree for the current session.
		/// </summary>
		public async Task<ActionResult<ICustomTaskSettings>> LoadTaskParamaters(
			[FromBody] LoadTaskParametersRequestDto requestDto,
            CancellationToken cancellationToken = default
		)
		{
            if(!ModelState.IsValid) return ModelStateError();

            string sid = await this.CheckAuthenticated(cancellationToken);

            try
			{
                ITree<NodeData> taskCategories = await GetTaskTreeAsync(sid, cancellationToken).ConfigureAwait(false);

                // If several nodes share the link, the first one in Nodes order is used.
                INode<NodeData>? taskNode = taskCategories.Nodes.FirstOrDefault(x => x.Data.Link == requestDto.TaskLink);
                // This SoftException is thrown inside the try, so the catch below logs it and
                // replaces it with the general parameter-loading error.
                if(taskNode == null) throw new SoftException(LocalizableResources.TaskSchedulerController_Не_удалось_получить_категорию_задач);

                var taskData = taskNode.Data as TaskNodeData;
                // A node that is not TaskNodeData yields null settings instead
                // of an error.
                return new ActionResult<ICustomTaskSettings>(taskData?.TaskSettings);
			}
			catch(Exception exception)
			{
                Logger.LogError(exception, exception.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_параметров_задачи);
            }
		}

		/// <summary>
		/// Выполнить задачу
		/// </summary>
		/// <param name="requestDto">Запрос на выполнение задачи</param>
		/// <returns>Результат выполнения операции</returns>
		public async Task<ActionResult<RemoteTaskSchedulerOutcome>> PerformTask(
			TaskRequestDto requestDto, 
            CancellationToken cancellationToken = default
		)
		{
            // PerformTask forwards only the task link to the adapter and returns the adapter's
            // outcome as is.
            if(!ModelState.IsValid) return ModelStateError();

            string sid = await this.CheckAuthenticated(cancellationToken);

            DataSource.AccessToken = sid;

			// Nothing catches errors here, unlike the other actions, so adapter and network
			// exceptions propagate without logging.
			var result = await m_remoteTaskSchedulerAdapter.PerformTaskAsync(
				m_settings.Url,
				requestDto.TaskLink,
				null,
				sid,
				cancellationToken
			);

			return result;
		}

		/// <summary>
		/// Загрузить
		/// </summary>
		public async Task<ActionResult<LoadCategoriesDto>> UpdateCategories(CancellationToken cancellationToken = default)
		{
            if(!ModelState.IsValid) return ModelStateError();

            await this.CheckAuthenticated(cancellationToken);

            try
			{
				// All loading work is in LoadCategories. This action only adds the authentication
				// check and turns any failure into one localized error.
				return await LoadCategories(cancellationToken);
			}
			catch(Exception exception)
			{
                Logger.LogError(exception, exception.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_обновлении_категорий);
			}
		}

		/// <summary>
		/// Добавить или обновить пользовательскую задачу или категорию
		/// </summary>
		/// <returns>True - если добавление или обновление прошло успешно иначе False</returns>
		public async Task<ActionResult<bool>> RemoteAddOrUpdateNodeData(
			RemoteAddOrUpdateNodeDataRequestDto requestDto, 
            CancellationToken cancellationToken = default
		)
		{
            // Saves one task or category node. When an existing node is edited, it then sends a
            // separate remote call for each trigger that the client marked as changed.
            if(!ModelState.IsValid) return ModelStateError();

			string sid = await this.CheckAuthenticated(cancellationToken);

            try
			{
				// An empty list returns false with no remote call. Only the first node is read,
				// and any further nodes are ignored.
				if(requestDto.Nodes.Count == 0) return false;

                var nodeData   = requestDto.Nodes[0];
                var taskData   = nodeData.ToNodeData(m_taskSchedulerHelper);
                // ParentLink comes from the request, not from the node DTO, so any parent value
                // set by the conversion is overwritten.
                taskData.ParentLink = requestDto.ParentLink;

                if(requestDto.IsCreate && taskData.TaskSettings is DataSourceTaskSettings dataSourceTaskSettings)
                {
                    // ApplyConnectionSettings заполняет только ProductSettings.ConnectionSettings a
                    // DataSourceTaskSettings.ConnectionSettings не заполняется, соответвенно происходит
                    // ошибка планировщика, так как в базе ConnectionSettings обязательно долж150194
                    // делаем логику как в контроллере RemoteSession.ApplyConnectionSettings()
                    dataSourceTaskSettings.ConnectionSettings   = (ConnectionSettings)UserSession.ConnectionSettings.Clone();
                    dataSourceTaskSettings.DecryptedPassword    = UserSession.Password;
                }

				// The node is saved before any trigger calls, so trigger requests refer to a node
				// that already exists remotely.
				await m_remoteTaskSchedulerAdapter.RemoteAddOrUpdateNodeDataAsync(
					settings: m_settings.Url,
					request: new SaveNodesDataRequest(new List<SaveNodeDataRequest>
					{
						new SaveNodeDataRequest(taskData, requestDto.IsCreate)
					}),
					sid: sid,
					cancellationToken: cancellationToken
				).ConfigureAwait(false);

                // On create, the trigger loop is skipped and true is returned right after the
                // save.
                if(requestDto.IsCreate) return true;

                // taskData.Triggers is indexed in step with nodeData.triggersData, so both lists
                // must have the same order and length.
                for(int index = 0; index < nodeData.triggersData.Count; index++)
                {
                    // The cast throws if Trigger is not a JObject. The exception is caught below
                    // and reported as the add/edit error.
                    JObject trigger = (JObject)nodeData.triggersData[index].Trigger;
                    var op = trigger.GetValue("lastState")?.ToObject<TriggerOperation>();

                    // Triggers without a lastState value are unchanged and get no remote call.
                    if(op == null) continue;

                    var tr = new TriggerRequest((ITrigger)taskData.Triggers[index], nodeData.link, 0, false, false);

                    // Example: at index 2, Update gives TriggerIndex 2 and Create false, Delete
                    // gives 2 and false, and Create gives -1 and true.
                    tr.TriggerIndex = op switch
                    {
                        TriggerOperation.Create => -1,
                        _                       => index,
                    };
                    // An unknown enum value throws here, after TriggerIndex is already set, and
                    // stops the loop.
                    tr.Create = op switch
                    {
                        TriggerOperation.Create => true,
                        TriggerOperation.Delete => false,
                        TriggerOperation.Update => false,
                        _                       => throw new ArgumentOutOfRangeException("TriggerOperation")
                    };
                    
                    // Update goes through AddTriggerAsync too, and is told apart from Create only
                    // by TriggerIndex and the Create flag. Calls run one at a time in list order.
                    switch(op)
                    {
                        case TriggerOperation.Create:
                        case TriggerOperation.Update:
                            await m_remoteTaskSchedulerAdapter.AddTriggerAsync(m_settings.Url, tr, sid, cancellationToken).ConfigureAwait(false);
                            break;
                        case TriggerOperation.Delete:
                            await m_remoteTaskSchedulerAdapter.RemoveTriggerAsync(m_settings.Url, tr, sid, cancellationToken).ConfigureAwait(false);
                            break;
                    }
                }

				return true;
			}
			catch(Exception exception)
			{
                Logger.LogError(exception, exception.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_добавлении_редактировании_задачи_или_категории);
            }			
		}
    }
}
