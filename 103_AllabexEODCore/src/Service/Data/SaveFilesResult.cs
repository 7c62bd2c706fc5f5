namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// The exported files saved for the user.
/// </summary>
public class SaveFilesResult : IContinueEodArgs
{
    public List<SaveFileResult> SaveFileResults { get; set; } = new();
}
