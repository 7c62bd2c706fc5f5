namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;
using System.Collections.Generic;

using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for getting docs statuses.
/// </summary>
[Serializable]
public class GetDocStatusServiceIdentifier : OutcomeIdentifier2
{
    /// <summary>
    /// Gets or sets link of user.
    /// </summary>
    public int UserLink { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The user link is the only argument.
        result.Add("USER_LINK", this.UserLink);
        return result;
    }

    /// <summary>
    /// Gets the collection of key components.
    /// </summary>
    /// <returns>Collection of key components.</returns>
    public override List<object> GetKeyComponents()
    {
        // It is also the only key component, so one key exists per user.
        return new List<object>
        {
            this.UserLink,
        };
    }
}
