/*
 * Rewrites an existing PDF through an MKS.Pdf PdfDocumentProcessor into a sibling file, returns
 * whether that worked, hands back the new path through the out parameter and logs both rejected
 * input and load or save failures.
 */
using System;
using Allabex.Core.WebNext.Services.FileServices;
using Microsoft.Extensions.Logging;
using MKS.Pdf;
namespace Allabex.WebNext.Reports.Services
{
    public class MksPdfService : IPdfService
    {
        private readonly ILogger<MksPdfService> m_logger;

        public MksPdfService(ILogger<MksPdfService> logger)
        {
            m_logger = logger;
        }

        public bool TryResave(string fullFilePath, out string? resaveFullFilePath)
        {
            // Blank paths, missing files and non-.pdf extensions are rejected before any
            // processing; the extension check ignores case, so "Report.PDF" passes.
            if (string.IsNullOrWhiteSpace(fullFilePath)
                || !System.IO.File.Exists(fullFilePath)
                || !string.Equals(System.IO.Path.GetExtension(fullFilePath), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                m_logger.LogInformation("File {FullFilePath} does not exist or has incorrect extension", fullFilePath);
                resaveFullFilePath = null;
                return false;
            }

            try
            {
                using var processor = new PdfDocumentProcessor();
                processor.LoadDocument(fullFilePath);
                // ChangeExtension replaces only the final extension, so "/tmp/a.pdf" becomes
                // "/tmp/a.r.pdf" beside the source.
                var newFileName = System.IO.Path.ChangeExtension(fullFilePath, ".r.pdf");
                processor.SaveDocument(newFileName);
                resaveFullFilePath = newFileName;
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogWarning(ex, "Can't resave {FullFilePath}", fullFilePath);
                // On this path the out value is the input path rather than null, so callers should
                // branch on the return value, not the out value.
                resaveFullFilePath = fullFilePath;
                return false;
            }
        }
    }
}
