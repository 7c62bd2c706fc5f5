namespace Allabex.EOD.Core.Models.DocumentErrors;

/// <summary>
/// An error found in a document.
/// </summary>
public interface IEodError
{
    /// <summary>
    /// Text of the error for the user.
    /// </summary>
    string Text { get; }
}
