// Stands in for the outside bug tracker service: see BugzillaServer. Bound to 127.0.0.1 on the setting
// Port (default 8060): dotnet run --project stubs/Bugzilla -- --Port 8060 [--Tracker file.json]
var app = BugzillaStub.BugzillaServer.Create(args);
app.Urls.Add($"http://127.0.0.1:{app.Configuration["Port"] ?? "8060"}");
app.Run();
