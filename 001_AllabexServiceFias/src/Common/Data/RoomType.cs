/*
 * Holds one room or flat as the API returns it. Flat and room kinds come as DictionaryType entries
 * rather than bare codes.
 */
namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// A room or flat.
/// </summary>
public class RoomType
{
    public long? ObjectId { get; set; }

    public Guid? AoId { get; set; }

    public Guid? AoGuid { get; set; }

    public Guid? ParentGuid { get; set; }

    public string FlatNumber { get; set; }

    public DictionaryType FlatType { get; set; }

    public string RoomNumber { get; set; }

    /// <summary>
    /// Same shape as FlatType: id, name and short name.
    /// </summary>
    public DictionaryType RoomTp { get; set; }

    public string CadNum { get; set; }

    public string PostalCode { get; set; }

    public DateTime? UpdateDate { get; set; }
}
