/*
 * Carries one address object as the look-up API returns it. Identifiers and the update date are
 * nullable, so absent values come back as null.
 */
namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// An address object (region, area, city, place, street...).
/// </summary>
public class AddressObjectType
{
    public long? ObjectId { get; set; }

    public Guid? AoId { get; set; }

    public Guid? AoGuid { get; set; }

    public Guid? ParentGuid { get; set; }

    public string ObjectCode { get; set; }

    public string Code { get; set; }

    public string FormalName { get; set; }

    public string OffName { get; set; }

    public string ShortName { get; set; }

    public string LongTypeName { get; set; }

    public string OKATO { get; set; }

    public string OKTMO { get; set; }

    /// <summary>
    /// A plain int, so an object read without a level holds 0.
    /// </summary>
    public int AoLevel { get; set; }

    public string PostalCode { get; set; }

    public DateTime? UpdateDate { get; set; }
}
