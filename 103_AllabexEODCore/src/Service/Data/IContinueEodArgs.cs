namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// What the caller hands back to go on with an exchange after a step it had to do.
/// </summary>
public interface IContinueEodArgs
{
}
