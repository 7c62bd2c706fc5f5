namespace Allabex.NewsService.Data.Entities;

/// <summary>
/// Mark that a user has read an event.
/// </summary>
public class UserEvent
{
    public int Id { get; set; }

    public int EventId { get; set; }

    public Event Event { get; set; }

    public string Login { get; set; }

    public DateTime ReadDate { get; set; }
}
