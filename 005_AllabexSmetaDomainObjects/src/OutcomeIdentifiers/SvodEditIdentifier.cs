namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

using System;
using System.Collections.Generic;

/// <summary>
/// Represents identifier for 0А0110122 "Сводная фома".
/// </summary>
[Serializable]
public class SvodEditIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Gets or sets сhild link saved form parametr.
    /// </summary>
    public string LinkSavedForm;

    /// <summary>
    /// Gets or sets child link saved form parametr when LinkSavedForm is not specified.
    /// </summary>
    public List<int> ConnList;

    /// <summary>
    /// Gets or sets code of report form staticaly defined in application.
    /// </summary>
    public string CodeReportForm;

    /// <summary>
    /// Gets or sets a value indicating whether had Error.
    /// </summary>
    public bool IsError;

    /// <summary>
    /// Gets or sets object with form data after refreshing documents rows when printing.
    /// </summary>
    public Dictionary<int, object[]> NewReportData;

    /// <summary>
    /// Gets or sets a report entity code to print.
    /// </summary>
    public string PrintReportEntity;

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Only another SvodEditIdentifier can match.
        if (other is not SvodEditIdentifier)
        {
            return false;
        }

        // Only ObjectCode is compared, so one summary form per object code is treated as the same
        // form whatever links or report data it holds.
        return this.ObjectCode == (other as SvodEditIdentifier).ObjectCode;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent. The form data travels in the public fields of this object.
        return new ObjectAttributeDictionary();
    }
}
