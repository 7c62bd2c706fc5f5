using Allabex.WebNext.ChatBot.Dto;

namespace Allabex.WebNext.ChatBot;

/// <summary>
/// Settings of the help chatbot (section "ChatBot").
/// </summary>
public class ChatBotSettings
{
    public const string NAME = "ChatBot";

    /// <summary>
    /// Address of the chatbot service.
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// The chatbot is offered to the users.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Before a conversation the user's documents are sent to the chatbot, so that it knows what the
    /// user works with.
    /// </summary>
    public bool IdentifyActionEnabled { get; set; }

    /// <summary>
    /// Messages of a chat shown on one page.
    /// </summary>
    public int PageSize { get; set; } = 20;

    /// <summary>
    /// Address of the bug tracker offered beside the chatbot.
    /// </summary>
    public string BugTracking { get; set; }

    /// <summary>
    /// Address of the help topics.
    /// </summary>
    public string HelpTopic { get; set; }

    /// <summary>
    /// Help articles offered beside the chatbot.
    /// </summary>
    public List<ArticleInfo> Articles { get; set; } = new();
}
