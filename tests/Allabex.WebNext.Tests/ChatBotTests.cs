using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

public partial class ChatBotTests : IAsyncLifetime
{
    private WebApplication m_bot;
    private TestHost m_host;

    public async Task InitializeAsync()
    {
        m_bot = ChatbotStub.ChatbotServer.Create([]);
        m_bot.Urls.Add("http://127.0.0.1:0");
        await m_bot.StartAsync();
        m_host = await TestHost.StartAsync("--ChatBot:Url=" + m_bot.Urls.First(), "--ChatBot:Enabled=true");
    }

    public async Task DisposeAsync()
    {
        await m_host.DisposeAsync();
        await m_bot.StopAsync();
    }

    [Fact]
    public async Task Question_is_answered_as_a_stream_and_kept_in_the_chat()
    {
        var chat = JObject.Parse(await m_host.Client.GetStringAsync("ChatBot/CreateChatChatBot?name=help&chatBotName=kb"));

        var response = await m_host.Client.GetAsync($"ChatBot/SendMessageStream?chatId={chat["id"]}&query=Как распечатать документ&chatBotName=kb");
        var stream = await response.Content.ReadAsStringAsync();

        Assert.Equal("text/event-stream", response.Content.Headers.ContentType?.MediaType);
        Assert.StartsWith("data: ", stream);
        Assert.Contains("\"chunk\":\"Печать \"", stream);
        var page = JObject.Parse(await m_host.Client.GetStringAsync($"ChatBot/GetChatChatBot?chatId={chat["id"]}&pageNumber=1&chatBotName=kb"));
        Assert.StartsWith("Откройте документ", (string)page["messages"]![0]!["answer"]);
    }
}
