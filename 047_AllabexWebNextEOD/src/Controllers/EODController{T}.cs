using Allabex.Archiver.Engines.SharpZipLib;
using Allabex.Core.DomainObjects.Adapters.EOD;
using Allabex.Core.Web;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.EOD.Core.Models;
using Allabex.EOD.Web.Utils;
using Allabex.WebNext.EOD.Models;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.EOD.Controllers;

/// <summary>
/// Actions of the exchange common to its controllers: the exported files (one, or all of an export
/// in a zip), the exchange formats in force, the PDF copies of documents and the files of the
/// attachments storage.
/// </summary>
public abstract class EODController<TDerivedController> : BaseController where TDerivedController : EODController<TDerivedController>
{
    private readonly FormatIdAdapter m_formatIdAdapter;
    private readonly PDFAdapter m_pdfAdapter;
    private readonly BusinessPeriodProvider m_businessPeriodProvider;
    private readonly FileLoaderModel m_loader;
    private readonly SharpZipLibArchiver m_archiver;

    protected EODController(
        BaseControllerDeps deps,
        FormatIdAdapter formatIdAdapter,
        PDFAdapter pdfAdapter,
        BusinessPeriodProvider businessPeriodProvider,
        FileLoaderModel loader,
        SharpZipLibArchiver archiver) : base(deps)
    {
        m_formatIdAdapter = formatIdAdapter;
        m_pdfAdapter = pdfAdapter;
        m_businessPeriodProvider = businessPeriodProvider;
        m_loader = loader;
        m_archiver = archiver;
    }

    /// <summary>
    /// A file of an export (the folder of an export is named by its session id), as the links of the
    /// export's result give it; 404 for a name that is not a plain file name or a file not there.
    /// </summary>
    public IActionResult DownloadFile(string sessionId, string fileName)
    {
        sessionId = EodFileUtils.GetSafeName(sessionId);
        fileName = EodFileUtils.GetSafeName(fileName);
        if (sessionId == null || fileName == null)
        {
            return NotFound();
        }

        var path = Path.Combine(PathProvider.EodRoot, "Unload", sessionId, fileName);
        return new FileActionResult(path, fileName, MimeTypes.GetMimeType2(Path.GetExtension(fileName)), Logger);
    }

    /// <summary>
    /// All files of an export in one zip ("&lt;session id&gt;.zip"), made for the download and
    /// deleted once sent; 404 when there is no such export.
    /// </summary>
    public async Task<IActionResult> DownloadArchive(string sessionId, CancellationToken cancellationToken)
    {
        sessionId = EodFileUtils.GetSafeName(sessionId);
        var folder = sessionId == null ? null : Path.Combine(PathProvider.EodRoot, "Unload", sessionId);
        if (folder == null || !Directory.Exists(folder))
        {
            return NotFound();
        }

        var archivePath = await m_archiver.CompressAsync(Directory.GetFiles(folder), folder + ".zip", cancellationToken: cancellationToken);
        return new FileActionResult(archivePath, sessionId + ".zip", "application/zip", Logger) { DeleteFileAfterTransfer = true };
    }

    /// <summary>
    /// The exchange formats of the object in force on the current date of the user's business period.
    /// </summary>
    public async Task<ActionResult<List<EodFormat>>> GetFormatIds(string objCode, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var period = await m_businessPeriodProvider.GetBusinessPeriodAsync(cancellationToken);
        return await m_formatIdAdapter.GetFormatIdsAsync(objCode, period.CurrentDate, cancellationToken);
    }

    /// <summary>
    /// The PDF copy of the document ("&lt;link&gt;.pdf"); 404 when it has none.
    /// </summary>
    public async Task<IActionResult> GetPdf(string objCode, string link, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var pdf = await m_pdfAdapter.GetPdfAsync(objCode, link, cancellationToken);
        if (pdf == null)
        {
            return NotFound();
        }

        return File(pdf, "application/pdf", link + ".pdf");
    }

    /// <summary>
    /// A file of the attachments storage, fetched to the user's upload folder and sent.
    /// </summary>
    public async Task<IActionResult> LoadFile(string fileName, CancellationToken cancellationToken)
    {
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var path = await m_loader.LoadFileAsync(fileName, PathProvider.GetUserPhysicalToUploads(UserSession), cancellationToken);
        return new FileActionResult(path, Logger);
    }
}
