namespace Allabex.ErrorManager.Client;

/// <summary>
/// Group an error is filed under: where it arose.
/// </summary>
public enum ExceptionGroup
{
    /// <summary>Not told.</summary>
    None = 0,

    /// <summary>A database command.</summary>
    SQL,

    /// <summary>Electronic document exchange.</summary>
    EOD
}
