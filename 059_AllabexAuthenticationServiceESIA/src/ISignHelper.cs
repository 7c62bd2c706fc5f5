namespace Allabex.AuthenticationService.ESIA.Helpers;

/// <summary>
/// Checks the signature the state-services login sends back.
/// </summary>
public interface ISignHelper
{
    /// <summary>
    /// True when the signature of data is valid; never throws.
    /// </summary>
    bool CheckSign(string signature, string checkParams = "", string data = "login");
}
