namespace Allabex.Security.Signing;

/// <summary>
/// Signing failed for good: the signing service refused or could not be reached, or is not set up.
/// </summary>
public class FatalSignError : Exception
{
    public FatalSignError(string message) : base(message)
    {
    }

    public FatalSignError(string message, Exception innerException) : base(message, innerException)
    {
    }
}
