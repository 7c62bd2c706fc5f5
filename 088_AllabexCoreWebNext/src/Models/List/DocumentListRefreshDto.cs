using Allabex.Core.Data.DataSchema;

namespace Allabex.Core.WebNext.Models.List;

/// <summary>
/// A page of a kept list: its rows and the counts of the whole list.
/// </summary>
public class DocumentListRefreshDto
{
    public bool refreshed { get; set; } = true;

    public SchemableRelationalOutcome[] records { get; set; }

    public int totalCount { get; set; }

    public int recordsCount { get; set; }
}
