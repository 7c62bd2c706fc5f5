namespace Allabex.Core.DomainObjects.ChatBot;

/// <summary>
/// A kind of document the user works with, as told to the chatbot.
/// </summary>
public class ChatBotUserDocument
{
    public string Code { get; set; }

    public string Name { get; set; }
}
