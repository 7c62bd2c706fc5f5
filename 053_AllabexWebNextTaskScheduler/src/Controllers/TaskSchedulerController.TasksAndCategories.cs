/*
 * Serves the task scheduler's endpoints for tasks, categories and the event log, calling the
 * remote scheduler adapter with the access token that CheckAuthenticated returns. An import
 * buffers the uploaded file in memory and parses it either as one XML document or as a zip whose
 * entries are each XML. It keeps only the task nodes, fills in their connection settings, and
 * saves them one by one under the chosen category. Lookups fetch the task tree through
 * GetTaskTreeAsync and search it by link, returning empty DTOs for a zero or unmatched link. Each
 * action checks ModelState first, then authentication, and turns failures into logged, localized
 * errors.
 */
using System.IO.Compression;
using System.Xml;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tree;
using Allabex.TaskSchedulerService.Common;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities;
using Allabex.WebNext.TaskScheduler.Dto;
using Allabex.WebNext.TaskScheduler.Models;
using static Allabex.WebNext.TaskScheduler.Models.EventsLogData;
using Allabex.WebNext.TaskScheduler.Providers;
using Allabex.WebNext.TaskScheduler.Dto.Requests;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.DomainObjects.Adapters.TaskScheduler;
using Allabex.Core.WebNext.Controllers;
using Allabex.TaskSchedulerService.Client.Configuration;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.TaskScheduler.Controllers;

public partial class TaskSchedulerController : BaseAdapterController<RemoteTaskSchedulerAdapter>
{
    /// <summary>
    /// Parses the upload into task nodes and saves each one as a new node under
    /// requestDto.CategoryLink. It returns their data only if every save reported success. For
    /// example, with three tasks where the second save returns false, saved ends false and an empty
    /// list comes back, although all three were still sent. An upload that yields no tasks also
    /// returns an empty list.
    /// </summary>
    public async Task<ActionResult<List<TaskData>>> ImportTasks([FromForm] LoadTaskParametersRequestDto requestDto, IFormFile fileContent, CancellationToken cancellationToken)
    {
        // An invalid model state is reported before any authentication call is made.
        if (!ModelState.IsValid)
            return ModelStateError();
        
        // Only the check matters here; the returned token is not used in this method, since saving
        // goes through RemoteAddOrUpdateNodeData.
        await CheckAuthenticated(cancellationToken);

        // A missing form file fails with a localized FileNotFoundException rather than a model
        // state error.
        if (fileContent == null)
        {
            throw new FileNotFoundException(LocalizableResources.TaskSchedulerController_Файл_не_найден);
        }

        // The upload is buffered so it can be rewound and handed to either parser; the finally
        // block disposes it whatever the outcome.
        var stream = new MemoryStream();

        try
        {
            await fileContent.OpenReadStream()
                             .CopyToAsync(stream, cancellationToken);
            // Rewinding after the copy is required, otherwise the parsers would start at the end
            // of the buffer and read nothing.
            stream.Position = 0;

            // Если архив, то читаем как архив иначе, как xml
            var tasks =
                Path.GetExtension(fileContent.FileName) == ".zip" ||
                Path.GetExtension(fileContent.FileName) == ".7z" ||
                Path.GetExtension(fileContent.FileName) == ".rar"
                    ? await ImportTasksFromArchiveAsync(stream, cancellationToken).ConfigureAwait(false)
                    : await ImportTasksFromFileAsync(stream, cancellationToken).ConfigureAwait(false);
            
            // GetTasksData turns the nodes into DTOs; the same conversion is repeated for the
            // return value.
            var tasksData = GetTasksData(tasks);

            // RemoteAddOrUpdateNodeData saves the first node of its request: each task is sent in one of its own.
            var saved = tasksData.Count > 0;
            foreach (var taskData in tasksData)
            {
                var res = await RemoteAddOrUpdateNodeData(new RemoteAddOrUpdateNodeDataRequestDto
                                                          {
                                                            ParentLink = requestDto.CategoryLink,
                                                             Nodes = [taskData],
                                                             IsCreate = true
                                                          },
                                                          cancellationToken)
                   .ConfigureAwait(false);
                // Once one save fails the flag stays false, since false combined with anything
                // remains false.
                saved &= res.Value;
            }

            return saved ? GetTasksData(tasks) : new List<TaskData>();
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// Deserializes one XML document into a node tree and fixes its links with
    /// TaskSchedulerHelper.CorrectLinks. It returns only the tree's direct children whose data is
    /// TaskNodeData, with their connection settings filled in; deeper nodes and non-task children
    /// are not returned. Any error is logged and replaced by the localized import SoftException.
    /// </summary>
    private async Task<List<INode<NodeData>>> ImportTasksFromFileAsync(Stream stream, CancellationToken cancellationToken)
    {
        try
        {
            var listTasks = new List<INode<NodeData>>();

            // Парсим полученный файл на задачи
            var xmlReader = new XmlTextReader(stream);
            // DTD declarations in the uploaded XML are skipped instead of processed.
            xmlReader.DtdProcessing = DtdProcessing.Ignore;

            var tree = NodeTreeXmlSerializer.XmlDeserialize<NodeData, TreeXmlSerializationAdapter<NodeData>>(xmlReader);
            TaskSchedulerHelper.CorrectLinks(tree);

            // The per-node settings pass runs in a thread-pool task; the token only decides
            // whether that task starts, not whether a running pass stops.
            await Task.Run(() => tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
                                                                         {
                                                                             foreach (var node in directChildrenNodes)
                                                                             {
                                                                                 // node - конкретная задача
                                                                                 if (!(node.Data is TaskNodeData taskNodeData)) continue;
                                                                                 
                                                                                 // Если при импорте задачи не сохраняли настройки задачи, то сохраняем их:
                                                                                 if (taskNodeData.TaskSettings == null)
                                                                                 {
                                                                                     // A task stored without settings gets fresh service
                                                                                     // settings switched to direct connection mode with
                                                                                     // an empty service URL.
                                                                                     var dataSourceTaskSettings = new TaskSchedulerServiceSettings();
                                                                                     // задачу планировщика использует ИД тк если ИД,
                                                                                     // то ClientSettings будет преобразована в БД ClientSettings
                                                                                     if (dataSourceTaskSettings.ConnectionSettings != null)
                                                                                     {
                                                                                         dataSourceTaskSettings.ConnectionSettings.ByWebService = false;
                                                                                         dataSourceTaskSettings.ConnectionSettings.ServiceUrl = string.Empty;
                                                                                     }
                                                                                     taskNodeData.TaskSettings = dataSourceTaskSettings;
                                                                                 }
                                                                                 else if (taskNodeData.TaskSettings is IDataSourceTaskSettings settings)
                                                                                 {
                                                                                     // Tasks with data-source settings take the current
                                                                                     // session's password and connection settings, after
                                                                                     // the session settings are set to direct mode with
                                                                                     // an empty service URL.
                                                                                     settings.DecryptedPassword = UserSession.ConnectionSettings.Password;
                                                                                     // задачу планировщика использует ИД тк если ИД,
                                                                                     // то ClientSettings будет преобразована в БД ClientSettings
                                                                                     UserSession.ConnectionSettings.ByWebService = false;
                                                                                     UserSession.ConnectionSettings.ServiceUrl = string.Empty;
                                                                                     settings.ConnectionSettings = UserSession.ConnectionSettings;
                                                                                 }

                                                                                 // Nodes are added in document order, so the result
                                                                                 // follows the order of the file.
                                                                                 listTasks.Add(node);
                                                                             }
                                                                         }),
                           cancellationToken)
                .ConfigureAwait(false);

            // The caller's stream is closed once parsing is done, whether it is the buffered
            // upload or an archive entry.
            stream.Close();

            // Возвращаем список задач для загрузки в планировщик
            return listTasks;
        }
        catch (Exception e)
        {
            Logger.LogError(e, e.Message);
            // Every failure, including an unreadable file, reaches the client as the same
            // localized import error; the details stay only in the log.
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика);
        }
    }

    /// <summary>
    /// Reads the buffered upload as a zip archive and imports each entry as a separate XML
    /// document, appending the tasks in entry order. For example, entries holding 2 and 3 tasks
    /// give a list of 5. A failure in any entry aborts the whole import.
    /// </summary>
    private async Task<List<INode<NodeData>>> ImportTasksFromArchiveAsync(Stream stream, CancellationToken cancellationToken)
    {
        try
        {
            var listTasks = new List<INode<NodeData>>();
            // The using declaration disposes the archive when the method exits, and by default
            // that also disposes the underlying stream.
            using var archive = new ZipArchive(stream, ZipArchiveMode.Read);

            foreach (var archiveEntry in archive.Entries)
            {
                var fileStream = archiveEntry.Open();
                // A failing entry is already logged and wrapped by ImportTasksFromFileAsync, so
                // the catch below logs it a second time.
                listTasks.AddRange(await ImportTasksFromFileAsync(fileStream, cancellationToken).ConfigureAwait(false));
                fileStream.Close();
            }

            return listTasks;
        }
        catch (Exception e)
        {
            Logger.LogError(e, e.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика);
        }
    }
    
    /// <summary>
    /// Returns the task whose link is TaskLink among the direct children of the category whose link
    /// is CategoryLink. A zero TaskLink returns a blank TaskNodeData without fetching the tree, and
    /// so does a task not found in that category.
    /// </summary>
    public async Task<ActionResult<TaskNodeData>> LoadTask([FromBody] LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var accessToken = await CheckAuthenticated(cancellationToken);
    
        try
        {
            if (requestDto.TaskLink == 0)
            {
                return new TaskNodeData(String.Empty, String.Empty, String.Empty, new(), new());
            }

            var taskTree = await GetTaskTreeAsync(accessToken, cancellationToken).ConfigureAwait(false);
        
            var category = taskTree.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.CategoryLink);
            // Only the category's direct children are searched, so a task filed under another
            // category is not found even when its link matches.
            var task = category.DirectChildren.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.TaskLink);
        
            if (task == null)
            {
                return new TaskNodeData(String.Empty, String.Empty, String.Empty, new(), new());
            }
        
            // A matched child is expected to hold TaskNodeData; other node data would fail the
            // cast and surface as the load-task error.
            return (TaskNodeData)task.Data;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_загрузке_задачи);
        }
    }
    
    /// <summary>
    /// Lists the task DTOs of one category. Non-task children are dropped, and an unknown category
    /// or one without tasks yields an empty list.
    /// </summary>
    public async Task<ActionResult<List<TaskData>>> GetCategoryTasks([FromBody] LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var accessToken = await CheckAuthenticated(cancellationToken);
    
        try
        {
            var taskTree = await GetTaskTreeAsync(accessToken, cancellationToken)
                                            .ConfigureAwait(false);
        
            var category = taskTree.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.CategoryLink);
        
            if (category == null)
            {
                return new List<TaskData>();
            }
        
            var taskNodes = category.DirectChildren.Nodes
                                    .Where(node => node.Data is TaskNodeData)
                                    .ToList();
        
            return taskNodes.Count > 0 ? GetTasksData(taskNodes) : new List<TaskData>();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_данных_категории);
        }
    }
    
    /// <summary>
    /// Moves the nodes listed in Links under CategoryLink in a single remote call to the scheduler
    /// at m_settings.Url. Success is a bare OK with no body, and any remote error becomes the
    /// localized change-category error.
    /// </summary>
    public async Task<IActionResult> ChangeCategory([FromBody] ChangeCategoryRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var accessToken = await CheckAuthenticated(cancellationToken);
    
        try
        {
            var changeCategoryRequest = new ChangeCategoryRequest()
                                        {
                                            NodeLinks = requestDto.Links.ToArray(),
                                            ParentLink = requestDto.CategoryLink
                                        };
        
            await m_remoteTaskSchedulerAdapter.ChangeCategoryAsync(m_settings.Url, changeCategoryRequest, accessToken, cancellationToken).ConfigureAwait(false);
        
            return Ok();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_изменение_категории);
        }
    }
    
    /// <summary>
    /// Reloads the category list through LoadCategories once authentication passes, wrapping any
    /// failure in the refresh-categories error.
    /// </summary>
    public async Task<ActionResult<LoadCategoriesDto>> RefreshCategories(CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();
        
        await CheckAuthenticated(cancellationToken);
        
        try
        {
            return await LoadCategories(cancellationToken);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_обновлении_категорий);
        }
    }
    
    /// <summary>
    /// Works like LoadTask but for categories. A zero or unknown CategoryLink gives a blank
    /// CategoryNodeData; otherwise the matched node's data is returned as CategoryNodeData.
    /// </summary>
    public async Task<ActionResult<CategoryNodeData>> LoadCategory([FromBody] LoadTaskParametersRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();

        var accessToken = await CheckAuthenticated(cancellationToken);
    
        try
        {
            if (requestDto.CategoryLink == 0)
            {
                return new CategoryNodeData(String.Empty, new(), false, new());
            }

            var taskTree = await GetTaskTreeAsync(accessToken, cancellationToken).ConfigureAwait(false);
        
            var category = taskTree.Nodes.FirstOrDefault(node => node.Data.Link == requestDto.CategoryLink);
        
            if (category == null)
            {
                return new CategoryNodeData(String.Empty, new(), false, new());
            }
        
            return (CategoryNodeData)category.Data;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new Exception(LocalizableResources.TaskSchedulerController_Ошибка_при_загрузке_категории);
        }
    }

    /// <summary>
    /// Fetches the whole event log from the scheduler and filters it here. A TaskLink of 0 keeps
    /// every event, and any other value keeps only that task's events. For example, TaskLink 42
    /// over events for tasks 42, 7 and 42 keeps two.
    /// </summary>
    public async Task<ActionResult<List<EventLogData>>> GetEventLog([FromBody] TaskRequestDto requestDto, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
            return ModelStateError();
        
        var accessToken = await CheckAuthenticated(cancellationToken);
        
        try
        {
            var eventLog = await m_remoteTaskSchedulerAdapter.GetEventLogAsync(m_settings.Url, accessToken, cancellationToken).ConfigureAwait(false);
            // Each result item is cast to TaskSchedulerEventObject; an item of another type throws
            // and is reported as the event log error.
            var eventsObject = eventLog.Result.Cast<TaskSchedulerEventObject>().ToList();

            if (requestDto.TaskLink != 0)
            {
                eventsObject = eventsObject.Where(eventObject => eventObject.TaskLink == requestDto.TaskLink).ToList();
            }
            
            // GetEventsLogData maps the filtered events, in their existing order, to the DTO list
            // returned to the client.
            return EventsLogData.GetEventsLogData(eventsObject);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, ex.Message);
            throw new SoftException(LocalizableResources.TaskSchedulerController_Ошибка_при_получении_журнала_событий);
        }
    }
}
