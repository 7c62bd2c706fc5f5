namespace Allabex.Core.WebNext.Models.List;

/// <summary>
/// A sort column of a list as the client sends it: the column and "ASC" or "DESC".
/// </summary>
public class DocumentListSorter
{
    public string property { get; set; }

    public string direction { get; set; }
}
