/*
 * Reads task-scheduler trees from uploaded XML or zipped XML files, and serves category and task
 * data from the remote scheduler's tree to HTTP POST actions. The archive importer opens each zip
 * entry and hands it to the file importer, which deserializes a node tree, adjusts its links,
 * checks each task's triggers and returns the task nodes. The three load actions share one
 * pattern: reject an invalid model state, resolve the login through CheckAuthenticated, fetch the
 * tree with GetTaskTreeAsync, then pick nodes by token or Sid. Failures inside the try blocks are
 * logged and replaced with a localized exception, so callers see a fixed message.
 */
namespace Allabex.WebNext.TaskScheduler.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;

    using Allabex.Core.Dom;
    using Allabex.Core.Dom.Core;
    using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
    using Allabex.Core.Exceptions;
    using Allabex.Core.Lib;
    using Allabex.Core.Tree;
    using Allabex.Core.Tree.TaskSchedulerAccess;
    using Allabex.Core.WebNext.Controllers;
    using Allabex.Core.WebNext.Controllers.Core;
    using Allabex.Core.WebNext.Requests.Core;
    using Allabex.Core.WebNext.ResponseObject;
    using Allabex.Core.WebNext.Responses.Core;
    using Allabex.TaskSchedulerService.Common.Tasks;
    using Allabex.Utilities;
    using Allabex.WebNext.TaskScheduler.Dto;
    using Allabex.WebNext.TaskScheduler.Dto.Requests;
    using Allabex.WebNext.TaskScheduler.Models;
    using Allabex.WebNext.TaskScheduler.Providers;
    using Allabex.WebNext.TaskScheduler.Responses;

    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Контроллер для действий с планировщиком задач
    /// </summary>
    public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
    {
        /// <summary>
        /// Импорт задач TaskScheduler из архива.
        /// </summary>
        /// <param name="stream">Поток с архивом для импорта.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        private async Task<List<INode<NodeData>>> ImportTasksFromArchiveAsync(System.IO.Stream stream, CancellationToken cancellationToken)
        {
            try
            {
                var listTasks = new List<INode<NodeData>>();

                // ZipArchive is created without leaveOpen, so disposing the archive also disposes
                // the passed stream. Entries are read one after another in archive order, and
                // their task lists are concatenated.
                using (var archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // Each entry is read as one serialized tree; an entry that fails to
                        // deserialize or validate makes the file importer throw, which stops the
                        // whole import.
                        var entryStream = entry.Open();
                        listTasks.AddRange(await this.ImportTasksFromFileAsync(entryStream, cancellationToken).ConfigureAwait(false));
                        entryStream.Close();
                    }

                    return listTasks;
                }
            }
            catch (Exception ex)
            {
                // A SoftException from the file importer lands here too, so it is logged again and
                // replaced with the same message; no partial list is returned.
                this.Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика);
            }
        }

        /// <summary>
        /// Импорт задач TaskScheduler.
        /// </summary>
        /// <param name="stream">Поток с данными для импорта.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        private async Task<List<INode<NodeData>>> ImportTasksFromFileAsync(System.IO.Stream stream, CancellationToken cancellationToken)
        {
            var listTasks = new List<INode<NodeData>>();

            try
            {
                // DTDs are ignored rather than processed, so a document type declaration in the
                // upload does not change how the tree is parsed.
                var xmlTextReader = new System.Xml.XmlTextReader(stream) { DtdProcessing = System.Xml.DtdProcessing.Ignore };
                var tree = NodeTreeXmlSerializer.XmlDeserialize<NodeData, TreeXmlSerializationAdapter<NodeData>>(xmlTextReader);

                // CorrectLinks runs on the whole tree before any node is collected, so the
                // returned nodes come from the adjusted tree.
                TaskSchedulerHelper.CorrectLinks(tree);

                // The traversal runs on a thread-pool thread. The token is only given to Task.Run,
                // so it can stop the work before it starts but not during the loop.
                await Task.Run(() =>
                {
                    foreach (var node in tree.LimitedTraverse())
                    {
                        // Only task nodes are collected; category and other nodes are skipped.
                        if (node.Data is not TaskNodeData task)
                        {
                            continue;
                        }

                        // A non-empty Schedule is checked first; the trigger list is checked only
                        // when Schedule is empty or valid. For example, an empty Schedule with a
                        // null TriggerList gives a null Count, which compares false, so the task
                        // is accepted with no check.
                        if (!string.IsNullOrEmpty(task.Schedule) && !TaskSchedulerHelper.CorrectTrigger(task.Schedule))
                        {
                            // The first bad trigger aborts the file: the exception leaves
                            // Task.Run, is caught below, and no tasks from this file are returned.
                            throw new Exception(string.Format(LocalizableResources.TaskSchedulerService_Ошибка_при_выполнении_задачи__0__1__2__, task.Sid, task.Code, LocalizableResources.DependencyInjectionExtensions_Триггер_задачи_указан_некорректно));
                        }
                        else if (task.TriggerList?.Count > 0 && !TaskSchedulerHelper.CorrectTriggerList(task.TriggerList))
                        {
                            throw new Exception(string.Format(LocalizableResources.TaskSchedulerService_Ошибка_при_выполнении_задачи__0__1__2__, task.Sid, task.Code, LocalizableResources.DependencyInjectionExtensions_Триггер_задачи_указан_некорректно));
                        }

                        listTasks.Add(node);
                    }
                }, cancellationToken).ConfigureAwait(false);

                // The stream is closed only when every task passed; for archive entries the caller
                // closes it again afterwards.
                stream.Close();
                return listTasks;
            }
            catch (Exception ex)
            {
                this.Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика);
            }
        }

        /// <summary>
        /// Returns the category hierarchy built from the top-level categories, those whose
        /// ParentLink is 0.
        /// </summary>
        [HttpPost("loadCategories")]
        public async Task<ActionResult<LoadCategoriesDto>> LoadCategoriesAsync(CancellationToken cancellationToken)
        {
            if (!this.ModelState.IsValid)
            {
                return this.ModelStateError();
            }

            // Called outside the try block, so authentication failures pass through without the
            // localized wrapping.
            var login = await this.CheckAuthenticated(cancellationToken);

            try
            {
                var tree = await this.GetTaskTreeAsync(login, cancellationToken).ConfigureAwait(false);
                var rootChildren = tree.Nodes
                    .Where(node => node.Data is CategoryNodeData nodeData && nodeData.ParentLink == 0)
                    .ToList();

                var categoriesTree = CategoriesTreeData.GetCategoriesTree(rootChildren);

                return new LoadCategoriesDto() { categories = categoriesTree };
            }
            catch (Exception ex)
            {
                this.Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_данных_удаленного_планировщика_задач);
            }
        }

        /// <summary>
        /// Действие для загрузки категории
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("loadCategoryParameters")]
        public async Task<ActionResult<CategoryNodeData>> LoadCategoryParametersAsync(LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!this.ModelState.IsValid)
            {
                return this.ModelStateError();
            }

            var login = await this.CheckAuthenticated(cancellationToken);

            try
            {
                // A CategoryLink of 0 is answered with an empty category without fetching the
                // tree; a token with no matching node gets the same empty object.
                if (requestDto.CategoryLink == 0)
                {
                    return new CategoryNodeData(string.Empty, new List<ITrigger>(), false, new List<ITrigger>());
                }

                var tree = await this.GetTaskTreeAsync(login, cancellationToken).ConfigureAwait(false);
                var foundCategory = tree.Nodes.FirstOrDefault(node => node.Token == requestDto.CategoryLink);

                if (foundCategory == null)
                {
                    return new CategoryNodeData(string.Empty, new List<ITrigger>(), false, new List<ITrigger>());
                }

                // The node is matched by Token alone and its data is cast, not tested; a node that
                // is not a category makes the cast throw, and the catch below turns it into a
                // plain Exception rather than the SoftException the other actions use.
                return (CategoryNodeData)foundCategory.Data;
            }
            catch (Exception ex)
            {
                this.Logger.LogError(ex, ex.Message);
                throw new Exception(LocalizableResources.TaskSchedulerController_Ошибка_при_загрузке_категории);
            }
        }

        /// <summary>
        /// Действие для загрузки задачи.
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("loadTaskParameters")]
        public async Task<ActionResult<TaskNodeData>> LoadTaskParametersAsync(LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!this.ModelState.IsValid)
            {
                return this.ModelStateError();
            }

            var login = await this.CheckAuthenticated(cancellationToken);

            try
            {
                // A TaskLink of 0 returns an empty task without loading the tree.
                if (requestDto.TaskLink == 0)
                {
                    return new TaskNodeData(string.Empty, string.Empty, string.Empty, new List<ITrigger>(), new List<ITrigger>());
                }

                var tree = await this.GetTaskTreeAsync(login, cancellationToken).ConfigureAwait(false);
                var foundCategory = tree.Nodes.FirstOrDefault(node => node.Token == requestDto.CategoryLink);
                // The task is looked up by Sid among the category's direct children only, so
                // CategoryLink and TaskLink must both match. A task under a nested category is not
                // found through its ancestor.
                var foundTask = foundCategory.DirectChildren.Nodes.FirstOrDefault(node => node.Data is TaskNodeData task && task.Sid == requestDto.TaskLink);

                if (foundTask == null)
                {
                    return new TaskNodeData(string.Empty, string.Empty, string.Empty, new List<ITrigger>(), new List<ITrigger>());
                }

                return (TaskNodeData)foundTask.Data;
            }
            catch (Exception ex)
            {
                this.Logger.LogError(ex, ex.Message);
                // Any error during the lookup, including one from GetTaskTreeAsync, is logged and
                // reported with the task-loading message.
                throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_загрузке_задачи);
            }
        }
    }
}
