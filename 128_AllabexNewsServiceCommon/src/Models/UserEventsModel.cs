namespace Allabex.NewsService.Common.Models;

/// <summary>
/// A news event as one user sees it: with the date the user read it.
/// </summary>
public class UserEventsModel : EventsModel
{
    /// <summary>
    /// When the user read the event; null while unread.
    /// </summary>
    public DateTime? ReadDate { get; set; }
}
