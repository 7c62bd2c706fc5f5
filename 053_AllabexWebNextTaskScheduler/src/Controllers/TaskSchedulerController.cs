/*
 * Exposes web actions that manage a remote task scheduler service: saving task and category nodes
 * with their triggers, removing them, listing root categories and task types, loading a task's
 * parameters and exporting tasks to a file. Authenticate stores the client's request in session
 * storage under a fixed key. Every other action first checks the model state, then calls
 * CheckAuthenticated and passes the returned access token, with m_settings.Url, to
 * RemoteTaskSchedulerAdapter. Tree-based actions load the whole task tree through GetTaskTreeAsync
 * and filter its nodes in memory. Failures are logged and rethrown as a SoftException with a
 * localized message, except in ExportTasks, which answers with status 410.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.DbClient;
using Allabex.TaskSchedulerService.Client.Configuration;
using Allabex.TaskSchedulerService.Common;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.WebNext.TaskScheduler.Dto;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Allabex.WebNext.TaskScheduler.Enums;
using Allabex.WebNext.TaskScheduler.Models;
using Allabex.WebNext.TaskScheduler.Providers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
	public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
	{
		/// <summary>
		/// Session key, scoped by client id, under which Authenticate stores the request; anything
		/// reading that entry must use the same key.
		/// </summary>
		private const string AUTH_CONFIG_STORAGE_KEY = "remoteTaskSchedulerAuthConfig";
		/// <summary>
		/// Its Url is the remote scheduler address passed to every adapter call in this controller.
		/// </summary>
		private readonly TaskSchedulerSettings m_settings;
		private readonly ISessionStorage m_sessionStorage;
		private readonly RemoteTaskSchedulerAdapter m_remoteTaskSchedulerAdapter;
		private readonly global::Allabex.Core.DomainModels.TaskScheduler.TaskScheduler m_taskScheduler;
		private readonly TaskSchedulerHelper m_taskSchedulerHelper;

		public TaskSchedulerController(
			AdapterControllerDeps<RemoteTaskSchedulerAdapter> deps,
			IOptions<TaskSchedulerSettings> settingOptions,
			ISessionStorage sessionStorage,
			RemoteTaskSchedulerAdapter remoteTaskSchedulerAdapter,
			global::Allabex.Core.DomainModels.TaskScheduler.TaskScheduler taskScheduler,
			TaskSchedulerHelper taskSchedulerHelper
		) : base(deps)
		{
			// Value is read once here, so each action uses the settings as they were when this
			// controller was built.
			m_settings = settingOptions.Value;
			m_sessionStorage = sessionStorage;
			m_remoteTaskSchedulerAdapter = remoteTaskSchedulerAdapter;
			m_taskScheduler = taskScheduler;
			m_taskSchedulerHelper = taskSchedulerHelper;
		}

		public async Task<IActionResult> Authenticate([FromBody] AuthenticateRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// The request is stored before CheckAuthenticated runs; its token is discarded, and
			// the action returns true whenever no exception escapes.
			await m_sessionStorage.PutAsync(
				UserSession.ClientId,
				AUTH_CONFIG_STORAGE_KEY,
				requestDto,
				cancellationToken).ConfigureAwait(false);
			await CheckAuthenticated(cancellationToken);
			return Ok(true);
		}

		public async Task<ActionResult<RemoteTaskSchedulerOutcome>> ManualTaskRun([FromBody] TaskRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);
			// The token is also put on DataSource before the remote call; the adapter receives
			// null as its third argument.
			DataSource.AccessToken = accessToken;

			RemoteTaskSchedulerOutcome outcome = await m_remoteTaskSchedulerAdapter.PerformTaskAsync(
				m_settings.Url, requestDto.TaskLink, null, accessToken, cancellationToken);

			return outcome;
		}

		public async Task<ActionResult<LoadCategoriesDto>> LoadCategories(CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);
			try
			{
				ITree<NodeData> taskTree = await GetTaskTreeAsync(
					accessToken, cancellationToken).ConfigureAwait(false);
				// Only root categories are kept: category nodes whose ParentLink is 0. Tasks are
				// dropped, and CategoriesTreeData.GetCategoriesTree builds the result from these
				// roots alone.
				var categoryNodes = taskTree.Nodes.Where(node => node.Data is CategoryNodeData && node.Data.ParentLink == 0).ToList();

				var categories = CategoriesTreeData.GetCategoriesTree(categoryNodes);
				return new LoadCategoriesDto() { categories = categories };
			}
			catch (Exception e)
			{
				// Any failure, including a failed tree load, is logged and replaced by a generic
				// localized SoftException, so the caller does not see the original message.
				Logger.LogError(e, e.Message);
				throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_данных_удаленного_планировщика_задач);
			}
		}

		public async Task<ActionResult<bool>> RemoteAddOrUpdateNodeData([FromBody] RemoteAddOrUpdateNodeDataRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);

			try
			{
				// An empty node list returns false without contacting the service. Only the first
				// node is saved, and any further nodes are ignored.
				if (requestDto.Nodes.Count == 0)
				{
					return false;
				}

				var taskData = requestDto.Nodes[0];
				TaskNodeData taskNodeData = taskData.ToNodeData(m_taskSchedulerHelper);
				taskNodeData.ParentLink = requestDto.ParentLink;

				// Only on create does a data-source task take a clone of the session's connection
				// settings and the session password. Updates keep whatever ToNodeData produced.
				if (requestDto.IsCreate
				    && taskNodeData.TaskSettings is DataSourceTaskSettings dataSourceTaskSettings)
				{
					dataSourceTaskSettings.ConnectionSettings = (ConnectionSettings)UserSession.ConnectionSettings.Clone();
					dataSourceTaskSettings.DecryptedPassword = UserSession.Password;
				}

				var saveNodesDataRequest = new SaveNodesDataRequest(new List<SaveNodeDataRequest>
				{
					new SaveNodeDataRequest(taskNodeData, requestDto.IsCreate)
				});

				await m_remoteTaskSchedulerAdapter.RemoteAddOrUpdateNodeDataAsync(
					m_settings.Url, saveNodesDataRequest, accessToken, cancellationToken).ConfigureAwait(false);

				// A newly created node returns here, so trigger changes are applied only when
				// updating.
				if (requestDto.IsCreate)
				{
					return true;
				}

				// triggersData[i] is paired by index with taskNodeData.Triggers[i]. If the two
				// lists differ in length, indexing throws and the catch turns that into a
				// SoftException, after the node itself has already been saved.
				for (int i = 0; i < taskData.triggersData.Count; i++)
				{
					JObject trigger = (JObject)taskData.triggersData[i].Trigger;
					// Triggers without lastState are skipped. For example, Update at index 2 gives
					// TriggerIndex 2 with Create false, and Delete gives TriggerIndex -1 with
					// Create false. Any other state throws ArgumentOutOfRangeException, which the
					// catch below converts.
					TriggerOperation? state = trigger.GetValue("lastState")?.ToObject<TriggerOperation>();
					if (state != null)
					{
						var triggerRequest = new TriggerRequest(taskNodeData.Triggers[i], taskData.link, 0)
						{
							TriggerIndex = state switch
							{
								// триггер остается в клиентке, изменяем индекс при удалениии
								TriggerOperation.Delete => -1,
								_ => i,
							},
							Create = state switch
							{
								TriggerOperation.Delete => false,
								TriggerOperation.Update => false,
								TriggerOperation.Create => true,
								_ => throw new ArgumentOutOfRangeException("TriggerOperation")
							}
						};
						// Create and Update both go through AddTriggerAsync and differ only by the
						// Create flag. Delete calls RemoveTriggerAsync.
						switch (state)
						{
							case TriggerOperation.Create:
							case TriggerOperation.Update:
								await m_remoteTaskSchedulerAdapter.AddTriggerAsync(
									m_settings.Url, triggerRequest, accessToken, cancellationToken).ConfigureAwait(false);
								break;
							case TriggerOperation.Delete:
								await m_remoteTaskSchedulerAdapter.RemoveTriggerAsync(
									m_settings.Url, triggerRequest, accessToken, cancellationToken).ConfigureAwait(false);
								break;
						}
					}
				}

				return true;
			}
			catch (Exception e)
			{
				Logger.LogError(e, e.Message);
				throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_добавлении_редактировании_задачи_или_категории);
			}

		}

		public async Task<IActionResult> RemoveCategoriesOrTasks([FromBody] ChangeCategoryRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);

			try
			{
				// All links are sent in a single remote call, and one failure reports the whole
				// removal as failed.
				await m_remoteTaskSchedulerAdapter.RemoveAsync(m_settings.Url, requestDto.Links, accessToken, cancellationToken)
					.ConfigureAwait(false);

				return Ok();
			}
			catch (Exception e)
			{
				Logger.LogError(e, e.Message);
				throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_удалении_категорий_задач_планировщика);
			}

		}

		public async Task<ActionResult<List<TaskTypesData.TaskTypeData>>> GetScheduledTasks(CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);
			var scheduledTaskNamesResult = await m_remoteTaskSchedulerAdapter.GetScheduledTaskNamesAsync(
				m_settings.Url, accessToken, cancellationToken);
			// The untyped Result is round-tripped through JArray to obtain a list of strings; a
			// null list leads to an empty response below.
			var scheduledTaskNames = JArray.FromObject(scheduledTaskNamesResult.Result).ToObject<List<string>>();

			List<TaskSchedulerAttribute> localScheduledTasks = m_taskScheduler.GetScheduledTasks();

			// If either the remote names or the local attribute list is null, an empty list is
			// returned instead of an error.
			var taskTypesDatas = scheduledTaskNames == null || localScheduledTasks == null
				? new List<TaskTypesData.TaskTypeData>()
				: TaskTypesData.GetTaskTypesData(scheduledTaskNames, localScheduledTasks);
			return taskTypesDatas;
		}

		public async Task<ActionResult<ICustomTaskSettings>> LoadTaskParameters([FromBody] LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);

			try
			{
				ITree<NodeData> taskTree = await GetTaskTreeAsync(
					accessToken, cancellationToken).ConfigureAwait(false);

				// The category is searched among all nodes of the tree, but the task only among
				// that category's direct children. A task that is missing or is not a TaskNodeData
				// yields null settings rather than an error.
				var category = taskTree.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.CategoryLink);

				if (category == null)
				{
					// This exception is caught just below and replaced by the generic
					// parameter-loading message.
					throw new SoftException(LocalizableResources.TaskSchedulerController_Не_удалось_получить_категорию_задач);
				}

				var task = category.DirectChildren.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.TaskLink)
				           ?.Data as TaskNodeData;

				return new ActionResult<ICustomTaskSettings>(task?.TaskSettings);
			}
			catch (Exception e)
			{
				Logger.LogError(e, e.Message);
				throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_параметров_задачи);
			}
		}

		public async Task<IActionResult> ExportTasks([FromBody] ExportTasksRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			string accessToken = await CheckAuthenticated(cancellationToken);

			try
			{
				ITree<NodeData> taskTree = await GetTaskTreeAsync(
					accessToken, cancellationToken).ConfigureAwait(false);

				var category = taskTree.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.CategoryLink);

				if (category == null)
				{
					throw new SoftException(LocalizableResources.TaskSchedulerController_Не_удалось_получить_категорию_задач);
				}

				var tree = NodeTree<NodeData>.Provider.NewTree();

				// Selected links with no matching direct child are skipped silently. Selected
				// nodes are added without a type check, while exporting the whole category takes
				// only TaskNodeData children.
				if (requestDto.TasksLink.Count > 0)
				{
					//Экспорт выделенных задач
					foreach (var task in requestDto.TasksLink.Select(
						link => category.DirectChildren.Nodes.FirstOrDefault(node => node.Data.Link == link))
						.Where(node => node != null))
					{
						tree.AddChild(task.Data);
					}
				}
				else
				{
					//Экспорт всех задач категории
					foreach (var task in category.DirectChildren.Nodes.Where(node => node.Data is TaskNodeData))
					{
						tree.AddChild(task.Data);
					}
				}

				// The name is the category name followed by local time formatted as
				// day.month.year.hourminutesecond. The unmodified name is also used as the
				// download name.
				var fileName = $"{category.Data.Name}_{System.DateTime.Now:dd.MM.yyyy.HHmmss}";
				string tempFolder = PathProvider.GetUserPhysicalToUploads(UserSession);

				// Spaces become underscores and backslashes become slashes, so Path.GetFileName
				// keeps only the last path segment and the file is written directly in the user's
				// uploads folder.
				string filePath = tempFolder + "/" + Path.GetFileName(fileName.Replace(' ', '_').Replace('\\', '/'));
				await using var stream = System.IO.File.Create(filePath);
				NodeTreeXmlSerializer.XmlSerialize<NodeData, TreeXmlSerializationAdapter<NodeData>>(tree, stream);
				// Closing here flushes the XML to disk before FileActionResult opens the file by
				// path. The later dispose from await using happens on an already closed stream.
				stream.Close();

				return new FileActionResult(filePath, fileName, "application/octet-stream", Logger);
			}
			catch (Exception ex)
			{
				// Every failure here, including a missing category, returns 410 with the exception
				// message instead of throwing a SoftException as the other actions do.
				return StatusCode(410, new { success = false, message = ex.Message });
			}
		}
	}
}
