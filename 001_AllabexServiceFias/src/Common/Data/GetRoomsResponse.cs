namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetRooms and GetRoomsElement.
/// </summary>
public class GetRoomsResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<RoomType> Rooms { get; set; }

    public string Version { get; set; }
}
