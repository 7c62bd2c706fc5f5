namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetRegions.
/// </summary>
public class GetRegionsResponse
{
    public List<AddressObjectType> Regions { get; set; }

    public string Version { get; set; }
}
