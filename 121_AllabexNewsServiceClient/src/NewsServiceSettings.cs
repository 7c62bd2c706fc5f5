namespace Allabex.NewsService.Client;

/// <summary>
/// Settings of the news service (section "NewsService").
/// </summary>
public class NewsServiceSettings
{
    public const string NAME = "NewsService";

    /// <summary>
    /// Address of the service; without it the client is not registered, so there is no news.
    /// </summary>
    public string Url { get; set; }
}
