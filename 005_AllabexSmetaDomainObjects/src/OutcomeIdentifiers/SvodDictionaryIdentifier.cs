namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System.Data;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the document list type (0A010211) identifier.
/// </summary>
[Serializable]
public class SvodDictionaryIdentifier : DocumentListIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SvodDictionaryIdentifier"/> class.
    /// </summary>
    /// <param name="documentCode">Document type code.</param>
    public SvodDictionaryIdentifier(string documentCode)
        : base(documentCode)
    {
    }

    /// <summary>
    /// Gets or sets the dictionary data.
    /// </summary>
    public DataTable DictionaryData { get; set; }

    /// <summary>
    /// Gets or sets dictionary link.
    /// </summary>
    public string DictionaryLink { get; set; }

    /// <summary>
    /// Gets code of parent object.
    /// </summary>
    /// <value>The code of parent object.</value>
    public string ParentObjectCode { get; set; }

    /// <summary>
    /// Gets or sets active row index.
    /// </summary>
    /// <value>Index of active row.</value>
    public int ActiveRowIndex { get; set; }

    /// <summary>
    /// Gets or sets parent data grid current row index.
    /// </summary>
    public int ParentCurrentRowIndex { get; set; }

    /// <summary>
    /// AttrCode is not part of equality.
    /// </summary>
    public string AttrCode { get; set; }

    public override bool Equals(IOutcomeIdentifier other)
    {
        // Only another SvodDictionaryIdentifier can match.
        if (other is not SvodDictionaryIdentifier)
        {
            return false;
        }

        // Matching uses the dictionary link and the object code. The row indexes, parent code and
        // data are ignored, and base equality is not called.
        return this.DictionaryLink == (other as SvodDictionaryIdentifier).DictionaryLink &&
            this.ObjectCode == (other as SvodDictionaryIdentifier).ObjectCode;
    }
}
