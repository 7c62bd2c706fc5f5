// Stands in for the outside help chatbot service that 044's ChatBotService calls. Keeps chats in memory
// and answers a question from a small knowledge base (knowledge.json, or the file of the setting Knowledge):
// the entry sharing most word stems with the question, streamed word by word as server-sent events.
//   POST chats {userId,name,chatBotName}            -> the new chat
//   GET  chats?userId=                               -> chats of the user
//   GET  chats/{id}?page=&pageSize=&chatBotName=      -> one page of the chat's messages
//   POST query {chatId,query,force,chatBotName}       -> text/event-stream: data: {"queryId","chunk"} ..., data: {"queryId","done":true}
//   POST rate {queryId,usefulRate,chatBotName}        -> the rated message
//   POST users/{id}/documents [..]                    -> how many documents were stored
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ChatbotStub;

public static class ChatbotServer
{
    private sealed record Article(string Title, string[] Keywords, string Answer);

    private sealed class Message
    {
        public int QueryId { get; init; }
        public string Question { get; init; }
        public string Answer { get; set; }
        public bool? UsefulRate { get; set; }
    }

    private sealed class Chat
    {
        public int Id { get; init; }
        public string UserId { get; init; }
        public string Name { get; init; }
        public string ChatBotName { get; init; }
        public List<Message> Messages { get; } = new();
    }

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var web = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };
        var knowledgePath = app.Configuration["Knowledge"] ?? Path.Combine(AppContext.BaseDirectory, "knowledge.json");
        var articles = JsonSerializer.Deserialize<Article[]>(File.ReadAllText(knowledgePath), web);
        var chats = new ConcurrentDictionary<int, Chat>();
        var messages = new ConcurrentDictionary<int, Message>();
        var documents = new ConcurrentDictionary<string, JsonNode>();
        var lastId = 0;

        app.MapPost("/chats", (JsonObject body) =>
        {
            var chat = new Chat
            {
                Id = Interlocked.Increment(ref lastId),
                UserId = (string)body["userId"],
                Name = (string)body["name"],
                ChatBotName = (string)body["chatBotName"]
            };
            chats[chat.Id] = chat;
            return Results.Json(new { id = chat.Id, name = chat.Name, chatBotName = chat.ChatBotName, userId = chat.UserId });
        });

        app.MapGet("/chats", (string userId) => Results.Json(chats.Values
            .Where(c => c.UserId == userId)
            .OrderBy(c => c.Id)
            .Select(c => new { id = c.Id, name = c.Name, chatBotName = c.ChatBotName, messages = c.Messages.Count })));

        app.MapGet("/chats/{id:int}", (int id, int page, int pageSize) =>
        {
            if (!chats.TryGetValue(id, out var chat))
                return Results.NotFound();
            pageSize = pageSize > 0 ? pageSize : 20;
            lock (chat.Messages)
            {
                return Results.Json(new
                {
                    chatId = id,
                    page,
                    total = chat.Messages.Count,
                    messages = chat.Messages.Skip(Math.Max(page - 1, 0) * pageSize).Take(pageSize)
                        .Select(m => new { queryId = m.QueryId, question = m.Question, answer = m.Answer, usefulRate = m.UsefulRate })
                });
            }
        });

        app.MapPost("/query", async (HttpContext context) =>
        {
            var body = await JsonNode.ParseAsync(context.Request.Body);
            var chatId = (int)body!["chatId"];
            var query = (string)body["query"] ?? "";
            var force = (bool?)body["force"] ?? false;
            if (!chats.TryGetValue(chatId, out var chat))
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }

            var answer = Answer(articles, query, force);
            var message = new Message { QueryId = Interlocked.Increment(ref lastId), Question = query, Answer = answer };
            messages[message.QueryId] = message;
            lock (chat.Messages)
                chat.Messages.Add(message);

            context.Response.ContentType = "text/event-stream";
            foreach (var word in answer.Split(' '))
            {
                await context.Response.WriteAsync($"data: {JsonSerializer.Serialize(new { queryId = message.QueryId, chunk = word + " " }, web)}\n\n");
                await context.Response.Body.FlushAsync();
            }
            await context.Response.WriteAsync($"data: {JsonSerializer.Serialize(new { queryId = message.QueryId, done = true }, web)}\n\n");
        });

        app.MapPost("/rate", (JsonObject body) =>
        {
            if (!messages.TryGetValue((int)body["queryId"], out var message))
                return Results.NotFound();
            message.UsefulRate = (bool)body["usefulRate"];
            return Results.Json(new { queryId = message.QueryId, usefulRate = message.UsefulRate });
        });

        app.MapPost("/users/{userId}/documents", (string userId, JsonArray body) =>
        {
            documents[userId] = body;
            return Results.Json(new { userId, count = body.Count });
        });

        return app;
    }

    /// <summary>
    /// The answer of the article sharing most keyword stems with the question. With no match the
    /// chatbot says it has no answer, or, when forced, offers the article titles it knows.
    /// </summary>
    private static string Answer(Article[] articles, string query, bool force)
    {
        var words = Regex.Split(query.ToLowerInvariant(), @"\W+").Where(w => w.Length > 2).ToArray();
        var best = articles
            .Select(a => (Article: a, Score: a.Keywords.Count(k => words.Any(w => w.StartsWith(k) || k.StartsWith(w)))))
            .OrderByDescending(x => x.Score)
            .First();
        if (best.Score > 0)
            return best.Article.Answer;
        return force
            ? "Точного ответа нет. Возможно, поможут статьи: " + string.Join(", ", articles.Select(a => a.Title)) + "."
            : "Не нашел ответа на вопрос: " + query;
    }
}
