// Stands in for the outside task scheduler service that 053's RemoteTaskSchedulerAdapter calls. The task tree
// starts empty (or from the nodes of the JSON file of the setting Tree) and is kept in memory; the login is the
// settings Login/Password (default admin/admin). Calls other than sign-in need "Authorization: Bearer <token>".
// The tasks are the task classes of the assembly files of the setting TaskAssemblies (TaskRunner); a task node runs
// on perform and when one of its triggers falls due (scheduled and interval triggers, looked at every
// TriggerCheckSeconds, default 10).
//   POST api/auth/token {login,password}  -> TokenResponseModel (no token, code 401, on a wrong login)
//   GET  api/tree                          -> TaskSchedulerTreeOutcome (JSON with type names)
//   POST api/nodes        SaveNodesDataRequest -> adds new nodes, replaces nodes by link
//   POST api/nodes/remove [links]          -> removes the nodes and their children
//   POST api/nodes/category ChangeCategoryRequest -> moves the nodes
//   POST api/triggers/add|remove TriggerRequest -> adds/replaces or removes a trigger of a node (by index, else the same trigger)
//   POST api/tasks/{link}/perform          -> runs the task: sets its last run time and result, logs it, answers its result text
//   GET  api/tasks/scheduled               -> codes of the tasks the service holds
//   GET  api/events, POST api/events/clean?taskLink= -> the event log
using System.Collections.Concurrent;
using System.Globalization;
using Allabex.Services.Common.Models;
using Allabex.TaskSchedulerService.Common.Requests;
using Allabex.TaskSchedulerService.Common.Responses;
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json;

namespace TaskSchedulerServiceStub;

public static class TaskSchedulerServer
{
    private static readonly JsonSerializerSettings Typed = new() { TypeNameHandling = TypeNameHandling.All };

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var login = app.Configuration["Login"] ?? "admin";
        var password = app.Configuration["Password"] ?? "admin";
        var tokens = new ConcurrentDictionary<string, bool>();
        var nodes = app.Configuration["Tree"] is { } file
            ? JsonConvert.DeserializeObject<TaskSchedulerTreeOutcome>(File.ReadAllText(file), Typed)!.Nodes
            : new List<NodeData>();
        var events = new List<TaskSchedulerEventObject>();
        var gate = new object();
        var runner = new TaskRunner(app.Configuration.GetSection("TaskAssemblies").Get<string[]>(), new ServiceEnvironment(app.Environment), app.Configuration);
        var started = DateTime.Now;

        async Task<string> RunAsync(TaskNodeData task)
        {
            var time = DateTime.Now;
            lock (gate)
            {
                task.LastResult = TaskResultType.Executing;
                events.Add(new TaskSchedulerEventObject { Date = time, TaskLink = task.Link, TaskName = task.Name, Action = TaskAction.TaskStarted });
            }
            var (result, text) = await runner.RunAsync(task, app.Lifetime.ApplicationStopping);
            lock (gate)
            {
                task.LastTime = time;
                task.LastResult = result;
                events.Add(new TaskSchedulerEventObject { Date = DateTime.Now, TaskLink = task.Link, TaskName = task.Name, Action = TaskAction.TaskCompleted, ResultText = text });
            }
            return text;
        }

        // Each look runs the enabled tasks with a trigger due since the last look, one after another.
        async Task RunTriggersAsync(CancellationToken stopping)
        {
            var from = DateTime.Now;
            using var timer = new PeriodicTimer(TimeSpan.FromSeconds(double.Parse(app.Configuration["TriggerCheckSeconds"] ?? "10", CultureInfo.InvariantCulture)));
            while (await timer.WaitForNextTickAsync(stopping))
            {
                var now = DateTime.Now;
                List<TaskNodeData> due;
                lock (gate)
                    due = nodes.OfType<TaskNodeData>().Where(task => task.Enabled && task.Triggers.Cast<object>().Any(trigger => TaskRunner.NextTime(trigger, task, from, started) <= now)).ToList();
                foreach (var task in due)
                    await RunAsync(task);
                lock (gate)
                    foreach (var task in nodes.OfType<TaskNodeData>())
                        task.NextTime = task.Triggers.Cast<object>().Select(trigger => TaskRunner.NextTime(trigger, task, now, started)).DefaultIfEmpty(DateTime.MaxValue).Min();
                from = now;
            }
        }
        app.Lifetime.ApplicationStarted.Register(() => _ = RunTriggersAsync(app.Lifetime.ApplicationStopping).ContinueWith(_ => { }));

        async Task<T> Read<T>(HttpRequest request) =>
            JsonConvert.DeserializeObject<T>(await new StreamReader(request.Body).ReadToEndAsync(), Typed)!;

        IResult Locked(HttpRequest request, Func<IResult> action)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ") || !tokens.ContainsKey(header[7..]))
                return Results.Unauthorized();
            lock (gate)
                return action();
        }

        List<NodeData> Subtree(int link)
        {
            var found = nodes.Where(n => n.Link == link).ToList();
            foreach (var child in nodes.Where(n => n.ParentLink == link).ToList())
                found.AddRange(Subtree(child.Link));
            return found;
        }

        app.MapPost("/api/auth/token", async (HttpRequest request) =>
        {
            var body = await Read<Dictionary<string, string>>(request);
            if (body.GetValueOrDefault("login") != login || body.GetValueOrDefault("password") != password)
                return Results.Text(JsonConvert.SerializeObject(new TokenResponseModel(401, "Неверный логин или пароль")), "application/json");
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = true;
            return Results.Text(JsonConvert.SerializeObject(new TokenResponseModel(token, null, null)), "application/json");
        });

        app.MapGet("/api/tree", (HttpRequest request) => Locked(request, () =>
            Results.Text(JsonConvert.SerializeObject(new TaskSchedulerTreeOutcome { Nodes = nodes }, Typed), "application/json")));

        app.MapPost("/api/nodes", async (HttpRequest request) =>
        {
            var save = await Read<SaveNodesDataRequest>(request);
            return Locked(request, () =>
            {
                foreach (var item in save.Nodes)
                {
                    var index = nodes.FindIndex(n => n.Link == item.NodeData.Link);
                    if (item.IsCreate || index < 0)
                        nodes.Add(item.NodeData);
                    else
                        nodes[index] = item.NodeData;
                }
                return Results.Ok();
            });
        });

        app.MapPost("/api/nodes/remove", async (HttpRequest request) =>
        {
            var links = await Read<List<int>>(request);
            return Locked(request, () =>
            {
                foreach (var node in links.SelectMany(Subtree).ToList())
                    nodes.Remove(node);
                return Results.Ok();
            });
        });

        app.MapPost("/api/nodes/category", async (HttpRequest request) =>
        {
            var change = await Read<ChangeCategoryRequest>(request);
            return Locked(request, () =>
            {
                foreach (var node in nodes.Where(n => change.NodeLinks.Contains(n.Link)))
                    node.ParentLink = change.ParentLink;
                return Results.Ok();
            });
        });

        app.MapPost("/api/triggers/{operation}", async (string operation, HttpRequest request) =>
        {
            var trigger = await Read<TriggerRequest>(request);
            return Locked(request, () =>
            {
                var node = nodes.FirstOrDefault(n => n.Link == trigger.NodeLink);
                if (node == null)
                    return Results.NotFound("Узел не найден");
                // A negative index (053 sends -1 for a deleted trigger) names the trigger by itself.
                if (operation == "remove" && trigger.TriggerIndex < 0)
                    node.Triggers.RemoveAt(node.Triggers.Cast<object>().ToList().FindIndex(t => JsonConvert.SerializeObject(t, Typed) == JsonConvert.SerializeObject(trigger.Trigger, Typed)));
                else if (operation == "remove")
                    node.Triggers.RemoveAt(trigger.TriggerIndex);
                else if (trigger.Create || trigger.TriggerIndex < 0 || trigger.TriggerIndex >= node.Triggers.Count)
                    node.Triggers.Add(trigger.Trigger);
                else
                    node.Triggers[trigger.TriggerIndex] = trigger.Trigger;
                return Results.Ok();
            });
        });

        app.MapPost("/api/tasks/{link:int}/perform", async (int link, HttpRequest request) =>
        {
            TaskNodeData task = null;
            var refused = Locked(request, () => (task = nodes.FirstOrDefault(n => n.Link == link) as TaskNodeData) == null ? Results.NotFound("Задача не найдена") : null);
            return refused ?? Results.Text(await RunAsync(task), "text/plain");
        });

        app.MapGet("/api/tasks/scheduled", (HttpRequest request) => Locked(request, () => Results.Json(runner.TaskIds)));

        app.MapGet("/api/events", (HttpRequest request) => Locked(request, () => Results.Text(JsonConvert.SerializeObject(events), "application/json")));

        app.MapPost("/api/events/clean", (int taskLink, HttpRequest request) => Locked(request, () =>
        {
            events.RemoveAll(e => taskLink == 0 || e.TaskLink == taskLink);
            return Results.Ok();
        }));

        return app;
    }
}

/// <summary>
/// The environment of the service, an application on the ASP.NET Core stack, that the tasks which ask for one get.
/// </summary>
public sealed class ServiceEnvironment(IWebHostEnvironment environment) : Allabex.Webservice.Lib.BaseWebAppEnvironment(environment);
