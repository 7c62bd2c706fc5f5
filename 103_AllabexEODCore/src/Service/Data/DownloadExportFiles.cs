namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// Files the export left on the server, to be offered to the user for download.
/// </summary>
public class DownloadExportFiles : IEodResult
{
    public List<string> FilePaths { get; set; } = new();
}
