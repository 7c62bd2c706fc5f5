namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents identifier for installed software list.
/// </summary>
[Serializable]
public class ListInstallPOIdentifier : DictionaryIdentifier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ListInstallPOIdentifier"/> class.
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="key">Key.</param>
    public ListInstallPOIdentifier(string code, string key)
        : base(code, key)
    {
        // The key passed to the base class is also stored as the executing macro, so the same
        // string acts as both.
        this.ExecutingMacro = key;
    }

    /// <summary>
    /// Gets or sets active row index.
    /// </summary>
    public int ActiveRowIndex { get; set; }
}
