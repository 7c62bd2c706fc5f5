namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// Files the export made, to be saved where the user can download them (the caller goes on with
/// <see cref="SaveFilesResult"/>).
/// </summary>
public class ExportFiles : IEodResult
{
    public List<FileForSave> Files { get; set; } = new();
}
