namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetHouses and GetHousesElement.
/// </summary>
public class GetHousesResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<HouseType> Houses { get; set; }

    public string Version { get; set; }
}
