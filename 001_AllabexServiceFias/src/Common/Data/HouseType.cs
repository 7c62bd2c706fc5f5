/*
 * Holds one house as the API returns it. The identifiers and the update date are nullable, while
 * DivType is a plain int.
 */
namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// A house of the ФИАС registry.
/// </summary>
public class HouseType
{
    public Guid? AoId { get; set; }

    public Guid? AoGuid { get; set; }

    public Guid? ParentGuid { get; set; }

    public string OKATO { get; set; }

    public string OKTMO { get; set; }

    public string HouseNum { get; set; }

    public string BuildNum { get; set; }

    public string StructNum { get; set; }

    /// <summary>
    /// EstStatus and StrStatus have the same shape as the eststat and strstat rows: id, name and
    /// short name.
    /// </summary>
    public DictionaryType EstStatus { get; set; }

    public DictionaryType StrStatus { get; set; }

    public string CadNum { get; set; }

    public string PostalCode { get; set; }

    /// <summary>
    /// Not nullable, so a missing value reads as 0.
    /// </summary>
    public int DivType { get; set; }

    public DateTime? UpdateDate { get; set; }
}
