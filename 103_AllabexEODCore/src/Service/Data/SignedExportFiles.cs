namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// The exported files must be signed by the user first (the caller goes on with
/// <see cref="SignedExportFilesResult"/>).
/// </summary>
public class SignedExportFiles : IEodResult
{
    public List<SettingsAndSignedFiles> SettingsAndSignedFiles { get; set; } = new();

    /// <summary>
    /// Date and time the signatures are made for.
    /// </summary>
    public DateTime SignDate { get; set; }
}
