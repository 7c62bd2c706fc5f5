using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using Allabex.WebNext.ChatBot.Dto;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.ChatBot.Service;

/// <summary>
/// Client of the chatbot service: chats of a user, questions with streamed answers, ratings of the
/// answers; plus the chatbot settings the web client shows.
/// </summary>
public class ChatBotService
{
    private readonly HttpClient m_httpClient;
    private readonly ChatBotSettings m_settings;

    public ChatBotService(HttpClient httpClient, IOptions<ChatBotSettings> options)
    {
        m_httpClient = httpClient;
        m_settings = options.Value;
    }

    /// <summary>
    /// The chatbot is switched on and has an address.
    /// </summary>
    public bool IsEnabled()
    {
        return m_settings.Enabled && !string.IsNullOrEmpty(m_settings.Url);
    }

    public bool IsIdentifyActionEnabled()
    {
        return m_settings.IdentifyActionEnabled;
    }

    public int GetPageSize()
    {
        return m_settings.PageSize;
    }

    public List<ArticleInfo> GetArticlesInfo()
    {
        return m_settings.Articles ?? new List<ArticleInfo>();
    }

    public string GetBugTracking()
    {
        return m_settings.BugTracking;
    }

    public string GetHelpTopic()
    {
        return m_settings.HelpTopic;
    }

    /// <summary>
    /// Sends the list of the user's documents (JSON) to the chatbot.
    /// </summary>
    public async Task SendUserDocumentsToChatBot(CancellationToken cancellationToken, int userId, string documentsJson)
    {
        using var response = await m_httpClient.PostAsync($"users/{userId}/documents",
            new StringContent(documentsJson, Encoding.UTF8, "application/json"), cancellationToken);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Creates a chat of the user with the named chatbot.
    /// </summary>
    public Task<JToken> CreateChatAsync(string userId, string name, string chatBotName, CancellationToken cancellationToken)
    {
        return PostAsync("chats", new { userId, name, chatBotName }, cancellationToken);
    }

    /// <summary>
    /// Chats of the user.
    /// </summary>
    public Task<JToken> ChatListAsync(string userId, CancellationToken cancellationToken)
    {
        return GetAsync($"chats?userId={Uri.EscapeDataString(userId)}", cancellationToken);
    }

    /// <summary>
    /// One page of the messages of a chat; pages are <see cref="GetPageSize"/> messages long.
    /// </summary>
    public Task<JToken> GetChatAsync(int chatId, int pageNumber, string chatBotName, CancellationToken cancellationToken = default)
    {
        return GetAsync($"chats/{chatId}?page={pageNumber}&pageSize={m_settings.PageSize}&chatBotName={Uri.EscapeDataString(chatBotName ?? "")}",
            cancellationToken);
    }

    /// <summary>
    /// Tells the chatbot whether its answer to the query was useful.
    /// </summary>
    public Task<JToken> IsUsefulRateAsync(int queryId, bool usefulRate, string chatBotName, CancellationToken cancellationToken)
    {
        return PostAsync("rate", new { queryId, usefulRate, chatBotName }, cancellationToken);
    }

    /// <summary>
    /// Asks a question in the chat and gives the answer as the chatbot streams it: one server-sent
    /// event line ("data: ...") at a time. <paramref name="force"/> asks for an answer even when the
    /// chatbot is not sure of one.
    /// </summary>
    public async IAsyncEnumerable<string> QueryStreamAsync(bool force, int chatId, string query, string chatBotName,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, "query")
        {
            Content = JsonContent(new { chatId, query, force, chatBotName })
        };
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/event-stream"));

        using var response = await m_httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        response.EnsureSuccessStatusCode();

        await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
        using var reader = new StreamReader(stream, Encoding.UTF8);
        string line;
        while ((line = await reader.ReadLineAsync(cancellationToken)) != null)
        {
            // Blank lines only separate the events.
            if (line.Length > 0)
                yield return line;
        }
    }

    private async Task<JToken> GetAsync(string path, CancellationToken cancellationToken)
    {
        using var response = await m_httpClient.GetAsync(path, cancellationToken);
        return await ReadAsync(response, cancellationToken);
    }

    private async Task<JToken> PostAsync(string path, object body, CancellationToken cancellationToken)
    {
        using var response = await m_httpClient.PostAsync(path, JsonContent(body), cancellationToken);
        return await ReadAsync(response, cancellationToken);
    }

    private static async Task<JToken> ReadAsync(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        response.EnsureSuccessStatusCode();
        return JToken.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    private static StringContent JsonContent(object body)
    {
        return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
    }
}
