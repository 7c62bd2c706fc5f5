namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the operation entity identifier.
/// </summary>
[Serializable]
public class SmetaOperationIdentifier : DocumentEditIdentifier
{
    public const string TABLE_OPERATIONS = "OPERATIONS";
    public const string TABLE_PROVOD = "PROVOD";
    public const string TABLE_ANALYTICS = "ANALYTICS";
    public const string ANALYTICS_PRIZN = "cANALIT_PRIZN";
    public const string TABLE_ACCOUNTS = "ACCOUNTS";
    public const string TABLE_NASTR_ANALIT = "NASTR_ANALIT";
    public const string TABLE_DOC_INCLUDE_SV = "DOC_INCLUDE_SV";
    public const string TABLE_DEP_INCLUDE_SV = "DEP_INCLUDE_SV";

    public int DepLink { get; set; }

    public int DepLinkNastr { get; set; }

    public string RowFilter { get; set; }

    public string DocCodeForFilter { get; set; }

    public bool SaveProv { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A reference to the same object matches without any type or value checks.
        if (this == other)
        {
            return true;
        }

        if (other is not SmetaOperationIdentifier)
        {
            return false;
        }

        // Base equality and Link must both hold. DepLink, the filters and SaveProv are ignored.
        return base.Equals(other) && this.Link == (other as SmetaOperationIdentifier).Link;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The handler ID is taken from ObjectCode, so the operation code itself selects the server
        // handler.
        result.Add("ID", this.ObjectCode);
        result.Add("LINK", this.Link);
        result.Add("OUTCOME", "EDIT");
        result.Add("TYPE", "EDIT");
        return result;
    }
}
