namespace Allabex.BugzillaService.Common;

/// <summary>
/// A product of the bug tracker; Link and BugzillaName tie it to the application's dictionary of
/// software complexes.
/// </summary>
public class Product
{
    public short Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Link of the matching entry of the application's dictionary; 0 when there is none.
    /// </summary>
    public int Link { get; set; }

    /// <summary>
    /// Product name as the application's dictionary writes it.
    /// </summary>
    public string BugzillaName { get; set; }
}
