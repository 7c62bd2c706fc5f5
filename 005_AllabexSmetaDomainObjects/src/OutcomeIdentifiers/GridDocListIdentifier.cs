namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents grid doc list entity.
/// </summary>
[Serializable]
public class GridDocListIdentifier : DocumentEditIdentifier
{
    public const string TABLE_DOCUMENTS = "cDOCUMENTS";
    public const string TABLE_DOCUMENTS_SUMM = "cDOC_SUMM";
    public const string TABLE_PROV = "cPROV";
    public const string TABLE_HISTORY_DETAILS = "cHISTORY_DETAILS";
    public const string TABLE_ANALYTIC = "cANALITIC";

    /// <summary>
    ///  Gets or sets the object parameters.
    /// </summary>
    /// <remarks>
    /// The parameters are used for one-time MacroCode execution.
    /// </remarks>
    /// <value>The object parameters.</value>
    public SerializableStringDictionary ObjectParameters { get; set; }

    /// <summary>
    /// Gets or sets the mode.
    /// </summary>
    /// <value>The mode.</value>
    public string Mode { get; set; }

    /// <summary>
    /// Gets or sets parent dataadapter alias.
    /// </summary>
    public string ParentAlias { get; set; }

    /// <summary>
    /// Gets or sets link doc.
    /// </summary>
    public int LinkDoc { get; set; }

    /// <summary>
    /// Gets or sets ap code.
    /// </summary>
    public string ApCode { get; set; }

    /// <summary>
    /// Gets or sets first load.
    /// </summary>
    public string FirstLoad { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A different type never matches.
        if (other is not GridDocListIdentifier identifier)
        {
            return false;
        }

        // Parameters are compared only when both sides have them. If either side is null, this
        // check is skipped.
        if (this.ObjectParameters != null && identifier.ObjectParameters != null)
        {
            // The join pairs only the keys present in both dictionaries. A key held by just one
            // side does not cause a mismatch, and with no shared keys the check passes. Values are
            // compared with Equals, so a null value on this side throws.
            if (!this.ObjectParameters.Dictionary
                .Join(
                    identifier.ObjectParameters.Dictionary,
                    x => x.Key,
                    y => y.Key,
                    (x, y) => x.Value.Equals(y.Value))
                .All(r => r))
            {
                return false;
            }
        }

        // Mode, ParentAlias, ApCode and FirstLoad are not compared.
        return this.Link == (other as GridDocListIdentifier).Link &&
            this.LinkDoc == (other as GridDocListIdentifier).LinkDoc;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        result.Add("ID", "GRID_DOC_LIST");
        // LINK is always 0. The identifier's own Link is sent as PARENT_LINK.
        result.Add("LINK", 0);
        result.Add("PARENT_LINK", this.Link);
        result.Add("OUTCOME", "EDIT");
        result.Add("TYPE", "EDIT");
        return result;
    }
}
