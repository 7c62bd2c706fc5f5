namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Search terms of a room by its number; null means not given.
/// </summary>
public class RoomElementsFilters
{
    public string FlatNumber { get; set; }

    public string RoomNumber { get; set; }

    public Guid? ParentGuid { get; set; }
}
