namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents identifier for finding the base document form (0A010230).
/// </summary>
[Serializable]
public class FindDocOsnovIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FindDocOsnovIdentifier"/> class.
    /// </summary>
    /// <param name="documentCode">Document type code.</param>
    /// <param name="documentLink">Document type link.</param>
    public FindDocOsnovIdentifier(string documentCode, string documentLink)
        : base(documentCode, documentLink)
    {
    }

    /// <summary>
    /// Gets code of parent object.
    /// </summary>
    /// <value>The code of parent object.</value>
    public string ParentObjectCode { get; set; }

    /// <summary>
    /// Gets or sets to determine if the form is opened in multi-select mode.
    /// </summary>
    public bool MultiSelect { get; set; }

    /// <summary>
    /// Gets or sets active row index.
    /// </summary>
    /// <value>Index of active row.</value>
    public int ActiveRowIndex { get; set; }

    /// <summary>
    /// Gets or sets parent data grid current row index.
    /// </summary>
    public int ParentCurrentRowIndex { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Only another FindDocOsnovIdentifier can match.
        if (other is not FindDocOsnovIdentifier identifier)
        {
            return false;
        }

        // Link, parent object code, selection mode and both row indexes must all match. The base
        // class comparison is not called, so differences held only in base members are ignored.
        // Moving the active row therefore makes a different form instance.
        return this.Link == identifier.Link
            && this.ParentObjectCode == identifier.ParentObjectCode
            && this.MultiSelect == identifier.MultiSelect
            && this.ActiveRowIndex == identifier.ActiveRowIndex
            && this.ParentCurrentRowIndex == identifier.ParentCurrentRowIndex;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The handler is chosen by the fixed ID "FIND_DOC_OSNOV". No row or link values are sent.
        result.Add("ID", "FIND_DOC_OSNOV");
        return result;
    }
}
