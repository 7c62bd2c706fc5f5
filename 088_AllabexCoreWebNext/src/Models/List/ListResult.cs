using Allabex.Core.DomainObjects;

namespace Allabex.Core.WebNext.Models.List;

/// <summary>
/// A list opened for the client: the key its rows are kept under (idCache), the counts, the identifier
/// it was loaded for and its first page.
/// </summary>
public class ListResult
{
    public string idCache { get; set; }

    public int recordsCount { get; set; }

    public int totalCount { get; set; }

    public object Identifier { get; set; }

    /// <summary>The first rows of the list (up to the page size of the load).</summary>
    public DocumentListOutcome ListOutcome { get; set; }
}
