using System.Text;

namespace Allabex.SMEV.Utils;

/// <summary>
/// One record of a session log: a line of text (info or error, or an empty line), optionally with
/// a file (text in an encoding, bytes, or a file on disk) kept beside the log.
/// </summary>
public class SessionLogRecord
{
    public DateTime DateTime { get; } = DateTime.Now;

    public bool IsNewLine { get; init; }

    public bool IsError { get; init; }

    public string Text { get; init; }

    public Exception Exception { get; init; }

    public string FileName { get; init; }

    public string FileContent { get; init; }

    public Encoding FileEncoding { get; init; }

    public byte[] FileData { get; init; }

    public string FilePath { get; init; }

    public bool HasFile => FileName != null;

    /// <summary>
    /// Writes the record's file (if any) into the folder, named with the record's time; returns the
    /// name written.
    /// </summary>
    public string WriteFile(string folder)
    {
        var safeName = string.Join("_", (Path.GetFileName(FileName) ?? string.Empty).Split(Path.GetInvalidFileNameChars()));
        var name = $"{DateTime:yyyy.MM.dd_HH.mm.ss.fffffff}_{safeName}";
        var path = Path.Combine(folder, name);
        if (FileData != null)
            File.WriteAllBytes(path, FileData);
        else if (FilePath != null)
            File.Copy(FilePath, path, true);
        else
            File.WriteAllText(path, FileContent ?? string.Empty, FileEncoding ?? Encoding.UTF8);
        return name;
    }

    /// <summary>
    /// The line of the log file: time, kind and text, the file name in brackets, then the exception.
    /// </summary>
    public string ToLine(string writtenFileName)
    {
        if (IsNewLine) return string.Empty;
        var line = $"{DateTime:yyyy-MM-dd HH:mm:ss.fffffff} {(IsError ? "Error" : "Info")} {Text}";
        if (writtenFileName != null) line += $" (Файл: {writtenFileName})";
        if (Exception != null) line += Environment.NewLine + Exception;
        return line;
    }
}
