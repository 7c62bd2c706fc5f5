namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;

using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.Identifiers;

/// <summary>
/// Форма
///  <list type="bullet">
///  <item>отчет 220010150 "Импорт шаблона в ЭОД"</item>
///  </list>
/// </summary>
[Serializable]
public class ImportEdsTemplateIdentifier : ExportDocumentIdentifier
{
    /// <summary>
    /// ObjCode is the only value used for matching.
    /// </summary>
    public string ObjCode { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent.
        return new ObjectAttributeDictionary();
    }

    public override bool Equals(IOutcomeIdentifier other)
    {
        if (other is not ImportEdsTemplateIdentifier identifier)
        {
            return false;
        }

        // Base members are not compared, so two templates with the same ObjCode count as the same
        // form.
        return this.ObjCode == identifier.ObjCode;
    }
}
