/*
 * Resolves a requested EOD download name and session folder into a physical path, display name and
 * MIME type at construction, then serves either that file or one entry unpacked from it as an
 * archive. The constructor fills these only when a file name is given, and IsValid gates serving
 * on the resolved path. Archive entries are unpacked into memory, then written to the session's
 * unload folder and served from there. GetUploadFileAsync works on a caller-supplied stream,
 * entirely in memory.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Allabex.Archiver;
using Allabex.Core.Web;
using Allabex.Core.WebNext.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.EOD;

public class EODDownloadModel
{
    private readonly string m_sessionPath;
        
    private const string CONTENT_TYPE = "application/octet-stream";

    private string SessionFolder
    {
        get => m_sessionPath;
        // Null or empty input stores null; otherwise the value is URL-decoded before invalid
        // characters are replaced.
        init
        {
            if (string.IsNullOrEmpty(value))
                m_sessionPath = null;
            else
            {
                m_sessionPath = HttpUtility.UrlDecode(value);
                m_sessionPath = UtilsFile.ReplaceInvalidCharacters(m_sessionPath);
            }
        }
    }

    private string DownloadFile { get; }
    
    private ZipBuiltinArchiver Archiver { get; set; }

    private ILogger Logger { get; set; }
    
    private string FilePath { get; set; }
    private string FileName { get; set; }
    private string MimeType { get; set; }
    private string UnpackFileName { get; set; }
    
    public EODDownloadModel(ILogger logger, string file, string session, ZipBuiltinArchiver archiver = null, string inner = null)
    {
        Archiver = archiver;
        Logger = logger;
        DownloadFile = file;
        SessionFolder = session;
        UnpackFileName = inner;

        // With no file name, FilePath stays null, so IsValid returns false.
        if (DownloadFile != null)
        {
            InitFilePath();
            InitMimeType();
            InitFileName();
        }
    }

    /// <summary>
    /// The path must both contain the EOD unload root as a substring and exist on disk.
    /// </summary>
    public bool IsValid() =>
        FilePath != null && FilePath.Contains(PathProvider.EodUnloadFilesPath) && File.Exists(FilePath);

    private void InitFilePath()
    {
        var filename = HttpUtility.UrlDecode(DownloadFile);
        filename = UtilsFile.ReplaceInvalidCharacters(filename);
        FilePath = PathProvider.EodFilePhisByDownloadFileName(SessionFolder, filename);
    }

    private void InitMimeType()
    {
        // The extension comes from the raw, undecoded request name.
        var extension = Path.GetExtension(DownloadFile);
        MimeType = MimeTypes.GetMimeType2(extension);
    }

    private void InitFileName() => FileName = Path.GetFileName(DownloadFile);

    /// <summary>
    /// The archive branch relies on an archiver having been passed to the constructor.
    /// </summary>
    public async Task<FileActionResult> GetFileAsync(CancellationToken cancellationToken) =>
        UnpackFileName != null
            ? (await GetFileInArchiveAsync(cancellationToken))
            : new FileActionResult(FilePath, FileName, MimeType, Logger);

    public async Task<(string fileName, IActionResult file)> GetUploadFileAsync(Stream archive, string inner,
        CancellationToken cancellationToken)
    {
        // Without an inner entry, everything up to the first underscore is dropped:
        // "123_report.csv" gives "report.csv"; with no underscore, IndexOf returns -1 and the
        // whole name is kept.
        var fileName = inner is null ? FileName.Substring(FileName.IndexOf("_") + 1) : Path.GetFileName(inner);
        
        var stream = new MemoryStream();
        await using (stream)
        {
            if (string.IsNullOrEmpty(inner))
                await archive.CopyToAsync(stream, cancellationToken);
            else
                await Archiver.UnPackStreamToStreamAsync(archive, inner, stream, true, cancellationToken);
            
            return (fileName, new FileContentResult(stream.ToArray(), CONTENT_TYPE));
        }
    }

    private async Task<FileActionResult> GetFileInArchiveAsync(CancellationToken cancellationToken)
    {
        var stream = new MemoryStream();
        await using (stream)
        {
            // ReSharper disable once PossibleNullReferenceException
            await Archiver.UnPackFileToStreamAsync(FilePath, UnpackFileName, stream, true, cancellationToken);

            var fileName = Path.GetFileName(UnpackFileName);
            var path = PathProvider.EodUnloadFilePathPhis(SessionFolder, fileName);

            // FileMode.Create overwrites any earlier copy with the same name in the session
            // folder.
            var fileStream = new FileStream(path, FileMode.Create);
            await using (fileStream)
            {
                await fileStream.WriteAsync(stream.ToArray(), cancellationToken);
            }
            
            // The unpacked copy is served as generic octet-stream, not with the archive's MIME
            // type.
            return new FileActionResult(path, fileName, CONTENT_TYPE,Logger);
        }
    }
}
