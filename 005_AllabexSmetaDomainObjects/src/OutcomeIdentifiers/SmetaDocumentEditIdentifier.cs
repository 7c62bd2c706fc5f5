namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;

using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the document edit entity identifier.
/// </summary>
[Serializable]
public class SmetaDocumentEditIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SmetaDocumentEditIdentifier"/> class.
    /// </summary>
    public SmetaDocumentEditIdentifier()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SmetaDocumentEditIdentifier"/> class.
    /// </summary>
    public SmetaDocumentEditIdentifier(string code, string link)
        : base(code, link)
    {
    }

    /// <summary>
    /// Gets or sets document edit outcome.
    /// </summary>
    public DocumentEditOutcome DocumentEditOutcome { get; set; }

    /// <summary>
    /// Gets or sets table name.
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// Gets or sets row index.
    /// </summary>
    public int RowIndex { get; set; }

    /// <summary>
    /// Gets or sets executing 2 macro code.
    /// </summary>
    public string ExecutingMacro2 { get; set; }
}
