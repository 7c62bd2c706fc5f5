namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// A file saved for the user: its name and where it was saved (its download link).
/// </summary>
public class SaveFileResult
{
    public SaveFileResult(string fileName)
    {
        FileName = fileName;
    }

    public string FileName { get; set; }

    public string FileNameSaved { get; set; }
}
