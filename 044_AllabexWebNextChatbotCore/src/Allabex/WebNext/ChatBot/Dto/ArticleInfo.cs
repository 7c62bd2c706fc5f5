namespace Allabex.WebNext.ChatBot.Dto;

/// <summary>
/// A help article offered beside the chatbot.
/// </summary>
public class ArticleInfo
{
    public string Title { get; set; }

    public string Url { get; set; }
}
