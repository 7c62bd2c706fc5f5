namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Paging of a list: zero-based page Index and page Size.
/// </summary>
public class PagingInfoType
{
    public int Index { get; set; }

    public int Size { get; set; }
}
