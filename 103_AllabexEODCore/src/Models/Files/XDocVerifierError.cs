namespace Allabex.EOD.Core.Models.Files;

/// <summary>
/// One schema error the verifier recorded: the exception message, its inner message, the
/// message to show and the values it names.
/// </summary>
public class XDocVerifierError
{
    public string StrEx { get; set; }

    public string StrInEx { get; set; }

    public string Message { get; set; }

    public string[] ExArgs { get; set; }
}
