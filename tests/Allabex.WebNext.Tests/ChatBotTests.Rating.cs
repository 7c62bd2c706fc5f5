using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Tests;

/// <summary>
/// The chatbot's (044) rating of an answer: the rate reaches the bot and stays with
/// the message of the chat.
/// </summary>
public partial class ChatBotTests
{
    [Fact]
    public async Task Answer_is_rated_useful()
    {
        var chat = JObject.Parse(await m_host.Client.GetStringAsync("ChatBot/CreateChatChatBot?name=help&chatBotName=kb"));
        await (await m_host.Client.GetAsync($"ChatBot/SendMessageStream?chatId={chat["id"]}&query=Как распечатать документ&chatBotName=kb")).Content.ReadAsStringAsync();
        var queryId = (int)JObject.Parse(await m_host.Client.GetStringAsync($"ChatBot/GetChatChatBot?chatId={chat["id"]}&pageNumber=1&chatBotName=kb"))["messages"]![0]!["queryId"];

        var rated = JObject.Parse(await m_host.Client.GetStringAsync($"ChatBot/PostUsefulRate?queryId={queryId}&usefulRate=true&chatBotName=kb"));

        Assert.True((bool)rated["usefulRate"]);
        var page = JObject.Parse(await m_host.Client.GetStringAsync($"ChatBot/GetChatChatBot?chatId={chat["id"]}&pageNumber=1&chatBotName=kb"));
        Assert.True((bool)page["messages"]![0]!["usefulRate"]);
    }
}
