/*
 * Identifies a document list outcome that carries a `DataSet` of rules, and counts two identifiers
 * equal only when the base comparison passes and their filter document codes match.
 */
namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;
using System.Data;

using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Core.Serialization;

/// <summary>
/// Represents the document list entity identifier.
/// </summary>
[GenerateXmlSerializer]
[Serializable]
public class SmetaDocumentListIdentifier : DocumentListIdentifier
{
    /// <summary>
    /// Both table constants name the same table, so a lookup by either one finds one result table.
    /// </summary>
    public const string TABLE_LIST_REST = "Table1";
    public const string TABLE_LIST_PROV = "Table1";

    public SmetaDocumentListIdentifier()
    {
    }

    public SmetaDocumentListIdentifier(string objectCode)
        : base(objectCode)
    {
    }

    public DataSet SvodRules { get; set; }

    public override bool Equals(IOutcomeIdentifier other)
    {
        if (other is not SmetaDocumentListIdentifier)
        {
            return false;
        }

        // The `?.` operator makes a missing `FilterData` compare as null. Two identifiers with no
        // filters are equal here, but a null filter never equals one whose `DocCode` is set.
        return base.Equals(other) && this.FilterData?.DocCode == (other as SmetaDocumentListIdentifier).FilterData?.DocCode;
    }
}
