using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Answers with a file of the server's disk as a download; with <see cref="DeleteFileAfterTransfer"/> the
/// file is deleted once sent. A missing file is answered with 404 and logged.
/// </summary>
public class FileActionResult : ActionResult
{
    private readonly string m_filePath;
    private readonly string m_fileName;
    private readonly string m_contentType;
    private readonly ILogger m_logger;

    public FileActionResult(string filePath, ILogger logger)
        : this(filePath, Path.GetFileName(filePath), "application/octet-stream", logger)
    {
    }

    public FileActionResult(string filePath, string fileName, string contentType, ILogger logger)
    {
        m_filePath = filePath;
        m_fileName = fileName;
        m_contentType = contentType;
        m_logger = logger;
    }

    /// <summary>The file is deleted after it is sent.</summary>
    public bool DeleteFileAfterTransfer { get; set; }

    public override async Task ExecuteResultAsync(ActionContext context)
    {
        if (!File.Exists(m_filePath))
        {
            m_logger?.LogError("File {FilePath} not found", m_filePath);
            await new NotFoundResult().ExecuteResultAsync(context);
            return;
        }

        try
        {
            await new PhysicalFileResult(m_filePath, m_contentType) { FileDownloadName = m_fileName }.ExecuteResultAsync(context);
        }
        finally
        {
            if (DeleteFileAfterTransfer)
                File.Delete(m_filePath);
        }
    }
}
