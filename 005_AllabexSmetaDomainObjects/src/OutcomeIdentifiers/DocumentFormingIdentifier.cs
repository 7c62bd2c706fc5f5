namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System.Collections.Generic;
using System.Linq;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the document forming identifier.
/// </summary>
[Serializable]
public class DocumentFormingIdentifier : DocumentIdentifier
{
    /// <summary>
    /// Gets or sets document link.
    /// </summary>
    public int LinkDoc { get; set; }

    /// <summary>
    /// Gets or sets document del.
    /// </summary>
    public int Del { get; set; }

    /// <summary>
    /// Gets or sets ExecProcedure.
    /// </summary>
    public string ExecProcedure { get; set; }

    /// <summary>
    /// Gets or sets document links.
    /// </summary>
    public List<string> DocLinks { get; set; }

    /// <summary>
    /// Gets or sets linking mode. Estimates - Final budget construction.
    /// </summary>
    public string Mode { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A non-null instance of any other type never matches, even if it carries the same links.
        if (other is not DocumentFormingIdentifier)
        {
            return false;
        }

        // Mode and ExecProcedure are not compared. DocLinks is compared item by item, in order.
        return base.Equals(other) &&
            this.LinkDoc == (other as DocumentFormingIdentifier).LinkDoc &&
            this.Del == (other as DocumentFormingIdentifier).Del &&
            (this.DocLinks == (other as DocumentFormingIdentifier).DocLinks ||
                (this.DocLinks != null && (other as DocumentFormingIdentifier).DocLinks != null &&
                    this.DocLinks.SequenceEqual((other as DocumentFormingIdentifier).DocLinks)));
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // Only LinkDoc is sent. Del, DocLinks, ExecProcedure and Mode stay on the client side.
        result.Add("LINK", this.LinkDoc);
        return result;
    }
}
