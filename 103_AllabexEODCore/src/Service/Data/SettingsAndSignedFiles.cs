namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// Files of one protocol to sign, with the protocol's signing settings: "ka" (certification
/// authority), "zkAll" (key for all files), "zkEach" (key for each file; null when one signature
/// serves all).
/// </summary>
public class SettingsAndSignedFiles
{
    public Dictionary<string, string> Settings { get; set; } = new();

    public List<FileForSave> Files { get; set; } = new();
}
