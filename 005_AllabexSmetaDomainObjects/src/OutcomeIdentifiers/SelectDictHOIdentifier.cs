namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Identifiers;

/// <summary>
/// Represents identifier for selecting dictHO form (0A010228).
/// </summary>
[Serializable]
public class SelectDictHOIdentifier : OutcomeIdentifier
{
    /// <summary>
    /// Gets the different doc link.
    /// </summary>
    public int DocLink { get; set; }

    /// <summary>
    /// Gets or sets department link.
    /// </summary>
    public int Department { get; set; }

    /// <summary>
    /// Gets or sets the havozOperation link.
    /// </summary>
    public int HozOperation { get; set; }

    /// <summary>
    /// Gets or sets the debit account link.
    /// </summary>
    public int DebitAcc { get; set; }

    /// <summary>
    /// Gets or sets the credit account link.
    /// </summary>
    public int CreditAcc { get; set; }

    /// <summary>
    /// Gets or sets the debit ekr link.
    /// </summary>
    public int DebitEkr { get; set; }

    /// <summary>
    /// Gets or sets the credit ekr link.
    /// </summary>
    public int CreditEkr { get; set; }

    /// <summary>
    /// Gets or sets the debit kbk link.
    /// </summary>
    public int DebitKbk { get; set; }

    /// <summary>
    /// Gets or sets the credit kbk link.
    /// </summary>
    public int CreditKbk { get; set; }

    /// <summary>
    /// Gets or sets the old outcome schema id.
    /// </summary>
    /// <value>The outcome schema id.</value>
    public string OutcomeSchemaID { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Only another SelectDictHOIdentifier can match.
        if (other is not SelectDictHOIdentifier identifier)
        {
            return false;
        }

        // Equality rests on DocLink alone. Two requests for the same document with different
        // department, operation, account, ekr or kbk links count as the same form.
        return this.DocLink == identifier.DocLink;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // Only DocLink is sent, under LINK. The account and classification links are not passed to
        // the handler.
        result.Add("LINK", this.DocLink);
        return result;
    }
}
