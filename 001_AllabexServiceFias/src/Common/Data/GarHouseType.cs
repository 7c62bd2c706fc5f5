/*
 * Holds one house as the API returns it. Its house type and both additional types come as
 * DictionaryType entries, each with an id, a name and a short name, rather than bare codes.
 */
namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// A house of the ГАР registry.
/// </summary>
public class GarHouseType
{
    /// <summary>
    /// Nullable, like both GUIDs, so a row without them carries null.
    /// </summary>
    public long? ObjectId { get; set; }

    public Guid? AoGuid { get; set; }

    public Guid? ParentGuid { get; set; }

    public string OKATO { get; set; }

    public string OKTMO { get; set; }

    public string HouseNum { get; set; }

    public string AddNum1 { get; set; }

    public string AddNum2 { get; set; }

    public DictionaryType HouseType { get; set; }

    public DictionaryType AddType1 { get; set; }

    public DictionaryType AddType2 { get; set; }

    public string CadNum { get; set; }

    public string PostalCode { get; set; }

    public DateTime? UpdateDate { get; set; }
}
