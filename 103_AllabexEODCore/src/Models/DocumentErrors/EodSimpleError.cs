using Allabex.Core.DomainObjects.EOD;

namespace Allabex.EOD.Core.Models.DocumentErrors;

/// <summary>
/// An error given as plain text with its status.
/// </summary>
public class EodSimpleError : IEodError
{
    public EodSimpleError(string text, VerifyStatus status)
    {
        Text = text;
        Status = status;
    }

    public string Text { get; }

    public VerifyStatus Status { get; }
}
