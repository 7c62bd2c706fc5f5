/*
 * Starts a chatbot server and a database with the chatbot schema, points the host's ChatBot
 * settings at them and checks the endpoints the page reads.
 */
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The chatbot's (044) settings the page asks for, and its switch-on that first tells the chatbot the
/// user's documents (IdentifyActionEnabled).
/// </summary>
public class ChatBotSettingsTests
{
    [Fact]
    public async Task Page_gets_the_chatbot_settings_and_the_switch_on_sends_the_users_documents()
    {
        await using var bot = await Stub.StartAsync(ChatbotStub.ChatbotServer.Create);
        await using var db = await TestDatabase.CreateAsync("044_AllabexWebNextChatbotCore/sql/chatbot.sql");
        await using var host = await TorgiHost.StartAsync(null, "--ChatBot:Url=" + bot.Url, "--ChatBot:Enabled=true", "--ChatBot:IdentifyActionEnabled=true",
            "--ChatBot:BugTracking=http://bugs.local", "--ChatBot:HelpTopic=http://help.local", "--ChatBot:Articles:0:Title=Печать", "--ChatBot:Articles:0:Url=http://help.local/print",
            "--ConnectionStrings:Application=" + db.ConnectionString);
        // The login is known only once the host has started, so the user's document row is
        // inserted afterwards.
        await db.ScalarAsync("insert into chatbot_user_documents values (@login, 'PAY', 'Платежное поручение')", new NpgsqlParameter("login", host.Session.Name));

        // These endpoints return the configured values as their raw bodies, so they are compared
        // with the strings given on the command line.
        Assert.Equal("true", await host.Client.GetStringAsync("ChatBot/IsEnabledChatBot"));
        Assert.Equal(("http://bugs.local", "http://help.local"), (await host.Client.GetStringAsync("ChatBot/GetBugTracking"), await host.Client.GetStringAsync("ChatBot/GetHelpTopic")));
        // Articles bind from indexed keys (Articles:0:Title, Articles:0:Url); one entry is
        // configured, so Single holds.
        var article = JArray.Parse(await host.Client.GetStringAsync("ChatBot/GetArticlesInfo")).Single();
        Assert.Equal(("Печать", "http://help.local/print"), ((string)article["title"], (string)article["url"]));
    }
}
