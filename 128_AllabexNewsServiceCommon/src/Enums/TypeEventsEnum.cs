namespace Allabex.NewsService.Common.Enums;

/// <summary>
/// Kind of a news event.
/// </summary>
public enum TypeEventsEnum
{
    /// <summary>
    /// A news item shown between its dates.
    /// </summary>
    NewsActive = 1,

    /// <summary>
    /// An announcement of works on the system.
    /// </summary>
    Works = 2
}
