/*
 * Moves an incoming signed file into the user's common folder under a unique name, converts a
 * .dotx file to PDF, and hands the file to the certificate processor, returning the path of the
 * file it produces. The caller's CertFileInfo.File is updated to the moved or converted path, and
 * every intermediate file is registered for cleanup.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.GZ.HostedService;
using Allabex.WebNext.GZ.Models.Utils;
using Aspose.Words;
using Aspose.Words.Saving;

namespace Allabex.WebNext.GZ.Service.PrintDocument;

using Document = Aspose.Words.Document;

public class PrintSigned
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IReportCertProcessor reportCertProcessor;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FileCleanupService fileCleanupService;

    public PrintSigned(IReportCertProcessor reportCertProcessor, FileCleanupService fileCleanupService)
    {
        this.reportCertProcessor = reportCertProcessor;
        this.fileCleanupService = fileCleanupService;
    }

    public async Task<string> Print(CertFileInfo certFileInfo, UserSession userSession,
        CancellationToken cancellationToken)
    {
        string path = certFileInfo.File;
        //Делаем файл перезаписываемым
        File.SetAttributes(path, FileAttributes.Normal);
        //Получаем реальный путь
        string toUploadsDirectory = GzPathProvider.UserCommon(userSession);
        if (!Directory.Exists(toUploadsDirectory))
        {
            Directory.CreateDirectory(toUploadsDirectory);
        }

        string fileName = Path.GetFileName(path);
        // A unique name keeps an existing file of the same name in the folder from blocking the
        // move.
        fileName = FileUtils.GetUniqueFileName(fileName, toUploadsDirectory);
        certFileInfo.File = Path.Combine(toUploadsDirectory, fileName);
        File.Move(path, certFileInfo.File);

        if (string.Equals(Path.GetExtension(certFileInfo.File), ".dotx", StringComparison.OrdinalIgnoreCase))
        {
            // The PDF replaces the .dotx as the file handed on; ConvertWordToPdf registers the
            // source file for cleanup.
            certFileInfo.File = ConvertWordToPdf(certFileInfo.File);
        }

        ResultReportFormatDto fileWithCert = await reportCertProcessor.AddCertInfoAsync(certFileInfo, cancellationToken);
        // Both the handed-on file and the processor's output are registered for cleanup.
        fileCleanupService.AddFile(certFileInfo.File);
        fileCleanupService.AddFile(fileWithCert.FileName);
        return fileWithCert.FileName;
    }

    /// <summary>
    /// Конвертация word в PDF
    /// </summary>
    /// <param name="path">Путь к файлу</param>
    /// <returns>Путь к pdf файлу</returns>
    private string ConvertWordToPdf(string path)
    {
        var directory = Path.GetDirectoryName(path) ?? string.Empty;
        // For example, a.dotx becomes a.pdf in the same folder, with the name made unique there.
        var result = Path.Combine(directory,
            FileUtils.GetUniqueFileName(Path.ChangeExtension(Path.GetFileName(path), ".pdf"), directory));
        var doc = new Document(path);
        doc.Save(result, SaveFormat.Pdf);
        fileCleanupService.AddFile(path);
        return result;
    }
}
