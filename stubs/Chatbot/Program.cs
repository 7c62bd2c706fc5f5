// Stands in for the outside help chatbot service: see ChatbotServer. Bound to 127.0.0.1 on the setting
// Port (default 8050): dotnet run --project stubs/Chatbot -- --Port 8050 [--Knowledge file.json]
var app = ChatbotStub.ChatbotServer.Create(args);
app.Urls.Add($"http://127.0.0.1:{app.Configuration["Port"] ?? "8050"}");
app.Run();
