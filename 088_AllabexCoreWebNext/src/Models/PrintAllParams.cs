namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Printing every row of a kept list: the key the list is kept under, its id column, its object and
/// its close code.
/// </summary>
public class PrintAllParams
{
    public string Cache;
    public string IdColumn;
    public string Object;
    public string CloseCode;
}
