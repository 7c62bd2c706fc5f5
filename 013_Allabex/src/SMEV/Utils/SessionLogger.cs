using System.IO.Compression;
using System.Text;
using Allabex.SMEV.Utils.Extensions;

namespace Allabex.SMEV.Utils;

/// <summary>
/// The log of one session of a service worker: text lines, errors, requests, responses and files.
/// Saved (see <see cref="SaveType"/>) into its own folder
/// [LogStorePath]/[yyyy]/[MM]/[dd]/[HH]/[yyyy.MM.dd_HH.mm.ss.fffffff]_[Guid]_Log/, which holds the log
/// file [time]_Log.log and the files of the records named [time]_[file name]; optionally zipped
/// beside it. Working files of the session go to <see cref="TempPath"/>.
/// </summary>
public class SessionLogger
{
    private const string RequestFileName = "Request.xml";
    private const string ResponseFileName = "Response.xml";

    private readonly object m_sync = new();
    private readonly List<SessionLogRecord> m_records = new();
    private int m_written;

    public SessionLogger(string logStorePath, string tempStorePath)
    {
        LogStorePath = logStorePath;
        TempPath = Path.Combine(tempStorePath, Guid.ToString("N"));
        SaveEnable = true;
    }

    /// <summary>
    /// Identifier of the session; part of its log folder's name.
    /// </summary>
    public Guid Guid { get; } = Guid.NewGuid();

    public string LogStorePath { get; }

    /// <summary>
    /// Folder for the working files of the session (deleted by the owner after the save).
    /// </summary>
    public string TempPath { get; }

    public SessionLoggerSaveType SaveType { get; set; }

    /// <summary>
    /// The log may be saved at all.
    /// </summary>
    public bool SaveEnable { get; set; }

    public IReadOnlyList<SessionLogRecord> Records
    {
        get { lock (m_sync) return m_records.ToList(); }
    }

    public bool HasErrors
    {
        get { lock (m_sync) return m_records.Any(record => record.IsError); }
    }

    /// <summary>
    /// Folder the log is (or will be) saved to: named by the time of the first record.
    /// </summary>
    public string LogPath
    {
        get
        {
            var dateTime = FirstRecordTime();
            return Path.Combine(LogStorePath,
                dateTime.ToString("yyyy"), dateTime.ToString("MM"), dateTime.ToString("dd"), dateTime.ToString("HH"),
                $"{dateTime:yyyy.MM.dd_HH.mm.ss.fffffff}_{Guid:D}_Log");
        }
    }

    public void NewLine() => Add(new SessionLogRecord { IsNewLine = true });

    public void Info(string text) => Add(new SessionLogRecord { Text = text });

    public void Error(string text) => Add(new SessionLogRecord { IsError = true, Text = text });

    public void Error(string text, Exception exception) =>
        Add(new SessionLogRecord { IsError = true, Text = text, Exception = exception });

    /// <summary>
    /// An error line with a text file (e.g. a reply that could not be read).
    /// </summary>
    public void ErrorFile(string text, string fileName, string fileContent, Encoding fileEncoding) =>
        Add(new SessionLogRecord { IsError = true, Text = text, FileName = fileName, FileContent = fileContent, FileEncoding = fileEncoding });

    public void File(string text, string fileName, string fileContent, Encoding fileEncoding) =>
        Add(new SessionLogRecord { Text = text, FileName = fileName, FileContent = fileContent, FileEncoding = fileEncoding });

    public void File(string text, string fileName, byte[] fileData) =>
        Add(new SessionLogRecord { Text = text, FileName = fileName, FileData = fileData });

    /// <summary>
    /// A line with a file that lies on disk (in <see cref="TempPath"/>); it is copied at the save.
    /// </summary>
    public void File(string text, string fileName, string filePath) =>
        Add(new SessionLogRecord { Text = text, FileName = fileName, FilePath = filePath });

    public void Request(string text, byte[] requestData) => File(text, RequestFileName, requestData);

    public void Request(string text, string requestContent, Encoding requestEncoding) =>
        File(text, RequestFileName, requestContent, requestEncoding);

    public void Response(string text, byte[] responseData) => File(text, ResponseFileName, responseData);

    public void Response(string text, string responseContent, Encoding responseEncoding) =>
        File(text, ResponseFileName, responseContent, responseEncoding);

    /// <summary>
    /// Saves the log when saving is enabled and its save type asks for it: always, or only with an
    /// error. With compress the log folder is zipped beside itself and removed.
    /// </summary>
    public void SaveIfEnable(bool compress)
    {
        if (!SaveEnable) return;
        if (SaveType == SessionLoggerSaveType.Error && !HasErrors) return;
        Save(compress);
    }

    /// <summary>
    /// Writes the records not yet written to the log folder; returns the folder.
    /// </summary>
    public string Save(bool compress)
    {
        var logPath = LogPath;
        lock (m_sync)
        {
            PathHelper.CreateDirectory(logPath);
            var logFile = Path.Combine(logPath, $"{FirstRecordTime():yyyy.MM.dd_HH.mm.ss.fffffff}_Log.log");
            var lines = new StringBuilder();
            for (; m_written < m_records.Count; m_written++)
            {
                var record = m_records[m_written];
                var written = record.HasFile ? record.WriteFile(logPath) : null;
                lines.AppendLine(record.ToLine(written));
            }
            System.IO.File.AppendAllText(logFile, lines.ToString(), Encoding.UTF8);
        }

        if (compress)
        {
            var archive = logPath + ".zip";
            PathHelper.DeleteFile(archive);
            ZipFile.CreateFromDirectory(logPath, archive);
            PathHelper.DeleteDirectory(logPath);
        }

        return logPath;
    }

    private void Add(SessionLogRecord record)
    {
        lock (m_sync)
        {
            m_records.Add(record);
        }
        if (SaveType == SessionLoggerSaveType.Instantly && SaveEnable)
            Save(false);
    }

    private DateTime FirstRecordTime()
    {
        lock (m_sync)
        {
            return m_records.Count == 0 ? DateTime.Now : m_records[0].DateTime;
        }
    }
}
