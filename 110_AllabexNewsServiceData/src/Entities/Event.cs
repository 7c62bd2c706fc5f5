namespace Allabex.NewsService.Data.Entities;

/// <summary>
/// A news event shown to the users between its start and end dates.
/// </summary>
public class Event
{
    public int Id { get; set; }

    /// <summary>
    /// Kind of the event (news, announcement of works and so on), as its number.
    /// </summary>
    public int Type { get; set; }

    public string Name { get; set; }

    public string Text { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    /// <summary>
    /// A priority event is shown above the others.
    /// </summary>
    public bool Priority { get; set; }
}
