namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetAdrObjectElement: a page of found objects and the totals.
/// </summary>
public class ResultObject<T>
{
    public long TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<T> Objects { get; set; }

    public string Version { get; set; }
}
