namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// The exchange goes on in the background (by the exchange service); the user is told when it ends.
/// </summary>
public class EodStatusResult : IEodResult
{
    public string Message { get; set; }
}
