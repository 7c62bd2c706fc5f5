namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents identifier form 230020101 "Export to IMG service".
/// </summary>
[Serializable]
public class ExportImgServiceIdentifier : ExportDocumentIdentifier
{
    /// <summary>
    /// Gets or sets Export Mode. Normal, Final or Full.
    /// </summary>
    public string Mode { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent, so Mode has to reach its consumer through the identifier object
        // itself.
        return new ObjectAttributeDictionary();
    }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Any other type fails before the base comparison runs.
        if (other is not ExportImgServiceIdentifier)
        {
            return false;
        }

        // Mode is not compared, so a Normal export and a Full export with the same base values
        // count as the same form.
        return base.Equals(other);
    }
}
