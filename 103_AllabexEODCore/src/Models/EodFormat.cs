namespace Allabex.EOD.Core.Models;

/// <summary>
/// An exchange format (format id) of an object's documents and the days it is in force (no end:
/// in force from its first day on).
/// </summary>
public class EodFormat
{
    public string FormatId { get; set; }

    public string Title { get; set; }

    public DateTime DateFrom { get; set; }

    public DateTime? DateTo { get; set; }
}
