using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Models.Error;

namespace Allabex.Core.WebNext.Services.Long;

/// <summary>
/// State of a long task the client follows: its id, progress, result or error, and whether it has
/// completed or was cancelled.
/// </summary>
public class LongTaskInfo
{
    public LongTaskInfo()
    {
        Id = Guid.NewGuid().ToString();
        Created = DateTime.Now;
    }

    public string Id { get; set; }

    public string Description { get; set; } = "Long task";

    /// <summary>
    /// The client asks for the state itself instead of being told it.
    /// </summary>
    public bool Polling { get; set; }

    public string Progress { get; set; }

    public object Result { get; set; }

    public HtmlResult HtmlResult { get; set; }

    public ErrorInformation ErrorInfo { get; set; }

    public bool Completed { get; set; }

    public bool Canceled { get; set; }

    public DateTime Created { get; set; }
}
