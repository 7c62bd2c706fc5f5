// Stands in for the outside task scheduler service: see TaskSchedulerServer. Bound to 127.0.0.1 on the setting
// Port (default 8070): dotnet run --project stubs/TaskSchedulerService -- --Port 8070 [--Login admin --Password admin --TaskAssemblies:0 Allabex.Svod.DomainPresenters.dll
// --Tree tree.json --TriggerCheckSeconds 10 --ConnectionString "Host=127.0.0.1;Database=svod;Username=postgres;Password=postgres"]
var app = TaskSchedulerServiceStub.TaskSchedulerServer.Create(args);
app.Urls.Add($"http://127.0.0.1:{app.Configuration["Port"] ?? "8070"}");
app.Run();
