namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Identifiers;

using System;
using System.Collections.Generic;

/// <summary>
/// Represents identifier for svod export forms.
/// </summary>
[Serializable]
public class SvodExportIdentifier : SvodEodIdentifier
{
    /// <summary>
    /// Links and OutputDir are not compared, because the inherited equality always returns true.
    /// </summary>
    public List<int> Links;
    public string OutputDir;

    /// <summary>
    /// Gets or sets return values from macro.
    /// </summary>
    public string[] ExportResult { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent. The export links and output folder travel only on this object.
        return new ObjectAttributeDictionary();
    }
}
