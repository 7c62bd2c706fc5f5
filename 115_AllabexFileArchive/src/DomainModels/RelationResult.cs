using Allabex.Core.DomainObjects;

namespace Allabex.FileArchive.DomainModels;

/// <summary>
/// What an operation on the relations of cards gives: the report for the user and the links of
/// the cards it concerns.
/// </summary>
public class RelationResult
{
    public HtmlResult HtmlResult { get; set; }

    public List<int> Links { get; set; } = new();
}
