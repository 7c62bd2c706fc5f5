/*
 * Serves task scheduler data for one category: it lists a category's tasks from the task tree,
 * reads the event log with an optional task filter, matches remote task names against the
 * scheduled task types known locally, and imports tasks from an uploaded file into a category.
 * Each action first checks model state and authentication. Authentication yields a session id that
 * is passed to the remote adapter together with the configured service URL. Import parses the
 * uploaded nodes, submits them as new nodes under the category, and returns their data only when
 * the remote call reports success.
 */
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Microsoft.Extensions.Configuration;
using System;
using Allabex.Core.Exceptions;
using Allabex.WebNext.TaskScheduler.Models;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.TaskSchedulerService.Common.Tasks.Settings;
using Allabex.Core.Tree;
using Microsoft.AspNetCore.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Allabex.Core.DomainModels.TaskScheduler;
using System.IO;
using System.IO.Compression;

namespace Allabex.WebNext.TaskScheduler.Controllers
{
    public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
    {
        public async Task<ActionResult<List<TaskData>>> GetTasks(LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();
            var sid = await CheckAuthenticated(cancellationToken);
            try
            {
                var nodeTree = await GetTaskTreeAsync(sid, cancellationToken).ConfigureAwait(false);
                // The category is found by comparing each node's TaskLink to CategoryLink. If
                // several nodes match, the first one wins, and an unknown link gives an empty list
                // instead of an error.
                var categoryNode = nodeTree.Nodes.FirstOrDefault(node => node.Data.TaskLink == requestDto.CategoryLink);
                if (categoryNode == null)
                    return new List<TaskData>();

                // Only direct children whose data is TaskNodeData count as tasks, so nested
                // subcategories and their contents are left out.
                var tasks = categoryNode.DirectChildren.Nodes.Where(node => node.Data is TaskNodeData).ToList();
                return tasks.Count > 0 ? GetTasksData(tasks) : new List<TaskData>();
            }
            catch(Exception ex)
            {
                // Any failure is logged with its full exception and then replaced by a
                // SoftException carrying a localized message, so the caller never sees the
                // underlying error.
                Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_данных_категории);
            }
        }

        public async Task<ActionResult<List<EventsLogData.EventLogData>>> GetEventsLog(TaskRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();
            var sid = await CheckAuthenticated(cancellationToken);

            try
            {
                var result = (await m_remoteTaskSchedulerAdapter.GetEventLogAsync(m_settings.Url, sid, cancellationToken).ConfigureAwait(false)).Result; 
                // The adapter result is untyped, so it is enumerated and each element is cast to
                // TaskSchedulerEventObject. An element of another type throws here and ends in the
                // catch below.
                var events = ((System.Collections.IEnumerable)result).Cast<TaskSchedulerEventObject>().ToList();

                // A TaskLink of 0 means no filter. For example, TaskLink 0 returns the whole log,
                // while TaskLink 42 keeps only events whose TaskNodeLink is 42.
                if (requestDto.TaskLink != 0)
                    events = events.Where(evt => evt.TaskNodeLink == requestDto.TaskLink).ToList();

                return EventsLogData.GetEventsLogData(events);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_журнала_событий);
            }
        }

        public async Task<ActionResult<List<TaskTypesData.TaskTypeData>>> GetTaskTypes(CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();
            var sid = await CheckAuthenticated(cancellationToken);

            var result = await m_remoteTaskSchedulerAdapter.GetScheduledTaskNamesAsync(m_settings.Url, sid, cancellationToken);

            // The remote names arrive as an untyped object and are round-tripped through a JSON
            // array to get a list of strings.
            var taskNames = JArray.FromObject(result.Result).ToObject<List<string>>();

            var taskTypes = m_taskScheduler.GetScheduledTasks();

            // The remote names are only combined with the local task types when both are present;
            // otherwise the result is an empty list.
            return taskNames != null && taskTypes != null ? TaskTypesData.GetTaskTypesData(taskNames, taskTypes) : new List<TaskTypesData.TaskTypeData>();
        }

        public async Task<ActionResult<List<TaskData>>> Import([FromForm] LoadTaskParametersRequestDto requestDto, IFormFile fileContent, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();
            await CheckAuthenticated(cancellationToken);

            if (fileContent == null)
            {
                throw new FileNotFoundException(LocalizableResources.TaskSchedulerController_Файл_не_найден);
            }
            using (var ms = new MemoryStream())
            {
                // The upload is buffered in memory, and the position is rewound to 0 so that the
                // parsers read from the first byte.
                await fileContent.OpenReadStream().CopyToAsync(ms, cancellationToken);
                ms.Position = 0;
                List<INode<NodeData>> tasks;
                // The archive path is chosen by an exact, case-sensitive extension match. For
                // example, "tasks.zip" is read as an archive, while "tasks.ZIP" goes to the
                // single-file path.
                if (Path.GetExtension(fileContent.FileName) == ".zip" || 
                    Path.GetExtension(fileContent.FileName) == ".7z" ||
                    Path.GetExtension(fileContent.FileName) == ".rar")
                    tasks = await ImportTasksFromArchiveAsync(ms, cancellationToken).ConfigureAwait(false);
                else
                    tasks = await ImportTasksFromFileAsync(ms, cancellationToken).ConfigureAwait(false);
                var taskData = GetTasksData(tasks);
                var resultReady = await RemoteAddOrUpdateNodeData(new RemoteAddOrUpdateNodeDataRequestDto()
                {
                    ParentLink = requestDto.CategoryLink,
                    Nodes = taskData,
                    IsCreate = true
                }, cancellationToken).ConfigureAwait(false);

                // When the remote call succeeds, the task data is rebuilt from the same parsed
                // nodes; otherwise the result is an empty list.
                return resultReady.Value ? GetTasksData(tasks) : new List<TaskData>();
            }
        }

        /// <summary>
        /// Импорт задач из zip-архива
        /// </summary>
        private async Task<List<INode<NodeData>>> ImportTasksFromArchiveAsync(System.IO.Stream stream, CancellationToken cancellationToken)
        {
            // Nodes from all entries are collected in the order the entries appear in the archive.
            var nodes = new List<INode<NodeData>>();
            // Disposing the archive also closes the stream it was given, so the caller cannot read
            // that stream afterwards.
            using (var archive = new ZipArchive(stream))
            {
                foreach (var entry in archive.Entries)
                {
                    // Only entries whose name ends in lowercase ".xml" are parsed; all other
                    // entries are skipped silently.
                    if (entry.Name.EndsWith(".xml"))
                    {
                        using (var entryStream = entry.Open())
                        {
                            nodes.AddRange(await ImportTasksFromFileAsync(entryStream, cancellationToken).ConfigureAwait(false));
                        }
                    }
                }
            }
            return nodes;
        }
    }
}
