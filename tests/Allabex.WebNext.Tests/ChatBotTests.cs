using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

public class ChatBotTests
{
    [Fact]
    public async Task Question_is_answered_as_a_stream_and_kept_in_the_chat()
    {
        var bot = ChatbotStub.ChatbotServer.Create([]);
        bot.Urls.Add("http://127.0.0.1:0");
        await bot.StartAsync();
        try
        {
            await using var host = await TestHost.StartAsync("--ChatBot:Url=" + bot.Urls.First(), "--ChatBot:Enabled=true");
            var chat = JObject.Parse(await host.Client.GetStringAsync("ChatBot/CreateChatChatBot?name=help&chatBotName=kb"));

            var response = await host.Client.GetAsync($"ChatBot/SendMessageStream?chatId={chat["id"]}&query=Как распечатать документ&chatBotName=kb");
            var stream = await response.Content.ReadAsStringAsync();

            Assert.Equal("text/event-stream", response.Content.Headers.ContentType?.MediaType);
            Assert.StartsWith("data: ", stream);
            Assert.Contains("\"chunk\":\"Печать \"", stream);
            var page = JObject.Parse(await host.Client.GetStringAsync($"ChatBot/GetChatChatBot?chatId={chat["id"]}&pageNumber=1&chatBotName=kb"));
            Assert.StartsWith("Откройте документ", (string)page["messages"]![0]!["answer"]);
        }
        finally
        {
            await bot.StopAsync();
        }
    }
}
