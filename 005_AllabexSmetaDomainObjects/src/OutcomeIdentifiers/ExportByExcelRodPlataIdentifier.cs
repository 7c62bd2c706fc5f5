namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for export data by Excel. Form 0A4020121.
/// </summary>
[Serializable]
public class ExportByExcelRodPlataIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Gets or sets the document link.
    /// </summary>
    public int DocLink { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // Only the document link is sent. Equality is inherited from the base class, so DocLink
        // does not take part in matching.
        result.Add("DOC_LINK", this.DocLink);
        return result;
    }
}
