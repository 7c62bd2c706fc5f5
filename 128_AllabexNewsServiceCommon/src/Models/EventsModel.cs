using Allabex.NewsService.Common.Enums;

namespace Allabex.NewsService.Common.Models;

/// <summary>
/// A news event shown to the users between its start and end dates.
/// </summary>
public class EventsModel
{
    public int Id { get; set; }

    public TypeEventsEnum Type { get; set; }

    public string Name { get; set; }

    public string Text { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    /// <summary>
    /// A priority event is shown above the others.
    /// </summary>
    public bool Priority { get; set; }
}
