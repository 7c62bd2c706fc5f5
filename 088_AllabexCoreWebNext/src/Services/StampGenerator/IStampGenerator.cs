namespace Allabex.Core.WebNext.Services.StampGenerator;

/// <summary>
/// Renders the stamp of an electronic signature from an emblem image and the signer's details.
/// </summary>
public interface IStampGenerator
{
    /// <summary>
    /// The stamp as base64 image data in the format the extension names; the date shows when
    /// showDateInStamp is set.
    /// </summary>
    string RenderEDSStamp(string image, string extenstion, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false, string jobTitle = null);
}
