using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto;

/// <summary>
/// What an upload stored: how many files and bytes, where the files went, and the parts that were
/// not files.
/// </summary>
public class FileUploadSummary
{
    public int TotalFilesUploaded { get; set; }

    public long TotalSizeUploaded { get; set; }

    public List<string> FilePaths { get; set; } = new();

    public List<string> NotUploadedFiles { get; set; } = new();
}
