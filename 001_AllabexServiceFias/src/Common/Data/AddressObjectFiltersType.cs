namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Filters of the level lists; Guid.Empty means no filter.
/// </summary>
public class AddressObjectFiltersType
{
    public Guid AoId { get; set; }

    public Guid AoGuid { get; set; }

    public Guid ParentGuid { get; set; }
}
