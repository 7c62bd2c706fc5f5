/*
 * Serves the task scheduler's tree of tasks, the auth settings held in the session, an export of
 * one category's tasks to a downloadable XML file, and a remote event-log cleanup. Every action
 * except GetAuthConfig first calls CheckAuthenticated and passes the login it returns to either
 * GetTaskTreeAsync or m_remoteTaskSchedulerAdapter. GetAuthConfig reads m_sessionStorage under
 * AUTH_CONFIG_STORAGE_KEY for the current client instead.
 */
using Allabex.Core.DomainModels.Params.System;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.Exceptions;
using Allabex.Core.SharedClasses;
using Allabex.Core.SharedClasses.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.TaskSchedulerService.Common.Clients;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Allabex.WebNext.TaskScheduler.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
    /// <summary>
    /// Контроллер планировщика задач
    /// </summary>
    public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
    {
        /// <summary>
        /// Получить дерево задач
        /// </summary>
        public async Task<ActionResult<object>> GetTasks(CancellationToken cancellationToken = default)
        {
            var login = await CheckAuthenticated(cancellationToken);

            var treeRoot = await GetTaskTreeAsync(login, cancellationToken: cancellationToken).ConfigureAwait(false);

            // Only nodes carrying TaskNodeData reach GetTasksData, so category nodes in
            // treeRoot.Nodes are dropped from the result.
            return GetTasksData(treeRoot.Nodes.Where(node => node.Data is TaskNodeData).ToList());
        }


        /// <summary>
        /// Получение авторизационных данных в настройках
        /// </summary>
        public async Task<AuthenticateRequestDto> GetAuthConfig(CancellationToken cancellationToken = default)
        {
            // The key is checked before GetAsync so that a missing session yields the localized
            // SoftException below.
            var isValidSession = await m_sessionStorage.ContainsKeyAsync(ClientId, AUTH_CONFIG_STORAGE_KEY, default);

            if (!isValidSession)
            {
                throw new Core.Exceptions.SoftException(LocalizableResources.TaskSchedulerController_GetAuthConfig_Отсутствуют_данные_сессии);
            }

            var authConfig = await m_sessionStorage.GetAsync<AuthenticateRequestDto>(UserSession.ClientId, AUTH_CONFIG_STORAGE_KEY, CancellationToken.None).ConfigureAwait(false);

            return authConfig;
        }

        /// <summary>
        /// Экспорт задач
        /// </summary>
        public async Task<IActionResult> ExportTasks(ExportTasksRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // CheckAuthenticated runs outside the try block, so its failures propagate as they are
            // and don't become the 410 response.
            var login = await CheckAuthenticated(cancellationToken);
            try
            {
                var treeRoot = await GetTaskTreeAsync(login, cancellationToken).ConfigureAwait(false);
                // int.Parse throws on a non-numeric CategoryLink, and the catch below turns that
                // into a 410. A CategoryLink of "12" matches the category node whose NodeKey Id is
                // 12.
                var category = treeRoot.Nodes.FirstOrDefault(n => n.Data is TaskCategoryNodeData && ((NodeKey)n.Key).Id == int.Parse(requestDto.CategoryLink));

                if (category == null)
                {
                    throw new SoftException(LocalizableResources.TaskSchedulerController_Не_удалось_получить_категорию_задач);
                }

                var exportTasksTree = NodeTree<NodeData>.Provider.NewTree();

                // For explicit task ids, the nodes are built from the ids alone, with key p, name
                // p.ToString() and an empty TaskNodeData, and are not checked against the
                // category. With an empty list, the category's direct task children are exported
                // instead.
                if (requestDto.TasksLink.Count > 0)
                {
                    var nodes = requestDto.TasksLink.Select(p => NodeTree<NodeData>.Provider.NewNode(p, p.ToString(), new TaskNodeData()));

                    foreach (var node in nodes)
                    {
                        exportTasksTree.AddChild(node.Data);
                    }
                }
                else
                {
                    foreach (var node in category.DirectChildren.Nodes.Where((node) => node.Data is TaskNodeData))
                    {
                        exportTasksTree.AddChild(node.Data);
                    }
                }


                // Формирование имени файла
                var fileName = $"{category.Data.Name}_{DateTime.Now:dd.MM.yyyy.HHmmss}";
                var userDir = PathProvider.GetUserPhysicalToUploads(UserSession);
                // Backslashes become slashes so that Path.GetFileName drops any directory part of
                // the category name, which keeps the file inside userDir. "Daily jobs" gives
                // "Daily_jobs_" plus the timestamp. The download name passed below still uses the
                // unmodified fileName.
                var path = userDir + "/" + Path.GetFileName(fileName.Replace(' ', '_').Replace('\\', '/'));


                await using (var tem = File.Create(path))
                {
                    NodeTreeXmlSerializer.XmlSerialize<NodeData, TreeXmlSerializationAdapter<NodeData>>(exportTasksTree, tem);
                    // The stream is closed before FileActionResult is built so the serialized XML
                    // is flushed to disk. The later dispose from await using does nothing more.
                    tem.Close();

                    return new FileActionResult(path, fileName, "application/octet-stream", Logger);
                }
            }
            catch (Exception ex)
            {
                // Any failure here, such as a bad id, a missing category or an IO error, is
                // returned as a JSON body with status 410 instead of being thrown.
                return StatusCode(StatusCodes.Status410Gone, new { success = false, message = ex.Message});
            }
        }

        /// <summary>
        /// Запустить процесс 'Очистка журнала событий'
        /// </summary>
        public async Task<IActionResult> CleanEventLog(TaskRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var login = await CheckAuthenticated(cancellationToken);
            try
            {
                var outcome = await m_remoteTaskSchedulerAdapter.CleanEventLogAsync(m_settings.Url, requestDto.TaskLink, login, cancellationToken).ConfigureAwait(false);
                return Ok();
            }
            catch (Exception ex)
            {
                // The original exception is logged here, and the client receives only the
                // localized cleanup error message.
                Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_очистке_журнала_событий);
            }
        }
         
    }
}
