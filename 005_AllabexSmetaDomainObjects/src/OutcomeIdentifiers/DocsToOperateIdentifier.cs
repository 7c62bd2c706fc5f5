namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System.Collections.Generic;

using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for getting docs to operate.
/// </summary>
[Serializable]
public class DocsToOperateIdentifier : OutcomeIdentifier2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DocsToOperateIdentifier"/> class.
    /// </summary>
    public DocsToOperateIdentifier()
    {
        // Mode defaults to 3 and is sent as TMODE. It is also a key component, so two requests
        // that differ only in Mode are different keys.
        this.Mode = 3;
    }

    /// <summary>
    /// Gets or sets link of user.
    /// </summary>
    public int UserLink { get; set; }

    /// <summary>
    /// Gets or sets type of client.
    /// </summary>
    public byte ClientType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to check the possibility of editing documents.
    /// </summary>
    public bool CheckOperative { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to check the existence of new data.
    /// </summary>
    public bool CheckNewsExists { get; set; }

    /// <summary>
    /// Gets or sets Processing mode.
    /// </summary>
    public int Mode { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // Only the user link and mode reach the handler. ClientType, CheckOperative and
        // CheckNewsExists are not part of these arguments.
        var result = new ObjectAttributeDictionary();
        result.Add("USER_LINK", this.UserLink);
        result.Add("TMODE", this.Mode);
        return result;
    }

    /// <summary>
    /// Gets the collection of key components.
    /// </summary>
    /// <returns>Collection of key components.</returns>
    public override List<object> GetKeyComponents()
    {
        // The key uses the same two values that are sent to the handler. Identifiers that differ
        // only in the check flags or the client type produce the same key.
        return new List<object>
        {
            this.UserLink,
            this.Mode,
        };
    }
}
