/*
 * Extension methods that turn an ASPxSpreadsheet into downloadable files in HTML, PDF, DOCX, ODS
 * or the format implied by a file name. The HTML, PDF, DOCX and ODS overloads that return a
 * FileContentResult fall back to a name built from document properties when none is given. They
 * then force the matching extension and wrap bytes made by a byte[] counterpart or by an inline
 * save. Every export writes into a MemoryStream and returns its contents, so the whole file is
 * held in memory. DOCX goes from spreadsheet to RTF and then to a rich-text document, instead of
 * using the spreadsheet's own save.
 */
namespace Allabex.WebNext.Reports.Extensions;

using Allabex.Core;
using Allabex.SKCellConvert.Helpers;
using Allabex.WebNext.Reports.Utils;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using MKS.Spreadsheet;
using MKS.Web.ASPxSpreadsheet;
using MKS.XtraRichEdit;
using MKS.XtraRichEdit.API.Native;
using MKS.XtraSpreadsheet.Export;
using MKS.XtraSpreadsheet.Export.Html;
using System;
using System.IO;
using System.Text;
using DocumentFormat=MKS.Spreadsheet.DocumentFormat;

public static class ASPxSpreadsheetExtensions
{
	/// <summary>
	/// Custom document property holding a file path. On Unix, ExportToDefault may copy that file,
	/// and GetDocumentName uses the path as its third choice of name.
	/// </summary>
	public const String OriginalFileNameProperty = "OriginalFileName";

	public const String XlsxContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

	private const String OdsContentType = "application/vnd.oasis.opendocument.spreadsheet";

	private const String DocxContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
	
	public static FileContentResult ExportToHtml(this ASPxSpreadsheet spreadsheet, String name)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			name = spreadsheet.GetDocumentNameWithoutExtension();
		}
			
		// ChangeExtension replaces any extension already present, e.g. "Q1.xlsx" becomes
		// "Q1.html".
		name = Path.ChangeExtension(name, ".html");

		var result = spreadsheet.ExportToHtml();
			
		return new FileContentResult(result, "text/html")
		{
			FileDownloadName = name
		};
	}

	public static byte[] ExportToHtml(this ASPxSpreadsheet spreadsheet, HtmlDocumentExporterOptions? options = null)
	{
		// The default options export only the active worksheet, with inline style attributes,
		// UTF-8 text and images embedded in the HTML.
		options ??= new HtmlDocumentExporterOptions
		{
			CssPropertiesExportType = CssPropertiesExportType.Style,
			Encoding = Encoding.UTF8,
			EmbedImages = true,
			SheetIndex = spreadsheet.Document.Worksheets.ActiveWorksheet.Index
		};

		using var stream = new MemoryStream();
		spreadsheet.Document.ExportToHtml(stream, options);
		stream.Position = 0;
		return stream.ToArray();
	}
	
	public static FileContentResult ExportToPdf(this ASPxSpreadsheet spreadsheet, String name)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			name = spreadsheet.GetDocumentNameWithoutExtension();
		}

		name = Path.ChangeExtension(name, ".pdf");

		var result = spreadsheet.ExportToPdf();

		return new FileContentResult(result, "application/pdf")
		{
			FileDownloadName = name
		};
	}

	public static byte[] ExportToPdf(this ASPxSpreadsheet spreadsheet)
	{
		using var stream = new MemoryStream();
		spreadsheet.Document.ExportToPdf(stream);
		stream.Position = 0;
		return stream.ToArray();
	}

	public static FileContentResult ExportToDocx(this ASPxSpreadsheet spreadsheet, String name)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			name = spreadsheet.GetDocumentNameWithoutExtension();
		}

		name = Path.ChangeExtension(name, ".docx");

		// The private converter returns null when the RTF is empty; an empty array still gives a
		// valid response with a zero-length body.
		var result = ExportToDocx(spreadsheet.Document) ?? Array.Empty<byte>();

		return new FileContentResult(result, DocxContentType)
		{
			FileDownloadName = name
		};
	}

	/// <summary>
	/// Goes through RTF into a rich-text document; returns null when the conversion yields no text,
	/// so the caller sends an empty body.
	/// </summary>
	private static byte[] ExportToDocx(IWorkbook workbook)
	{
		var rtf = Helper.ConvertXlsToRtf(workbook, string.Empty, false, 0);
		if (string.IsNullOrEmpty(rtf)) return null;

		using var server = new RichEditDocumentServer();
		
		var document = server.Document;
		document.Unit = workbook.Unit;
		document.RtfText = rtf;
		
		using var stream = new MemoryStream();
		
		document.SaveDocument(stream, MKS.XtraRichEdit.DocumentFormat.OpenXml);
		
		stream.Position = 0;
		return stream.ToArray();
	}
	
	public static FileContentResult ExportToOds(this ASPxSpreadsheet spreadsheet, String name)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			name = spreadsheet.GetDocumentNameWithoutExtension();
		}

		name = Path.ChangeExtension(name, ".ods");

		using var stream = new MemoryStream();
		spreadsheet.SaveCopy(stream, DocumentFormat.Ods);
		stream.Position = 0;
		var result = stream.ToArray();
			
		return new FileContentResult(result, OdsContentType)
		{
			FileDownloadName = name
		};
	}
	
	public static FileContentResult ExportToDefault(this ASPxSpreadsheet spreadsheet, String name)
	{
		// A name without an extension gets .xlsx, e.g. "report" becomes "report.xlsx". An
		// extension that is already given is kept and decides both the format and the content
		// type.
		var extension = Path.GetExtension(name);

		if (string.IsNullOrWhiteSpace(extension))
		{
			extension = ".xlsx";
			name = Path.ChangeExtension(name, extension);
		}
		
		var documentFormat = ReportXHelper.GetSpreadsheetDocumentFormat(name);
		// Extensions that the ASP.NET static-files mapping does not know fall back to the XLSX
		// content type.
		if (!new FileExtensionContentTypeProvider().TryGetContentType(name, out var contentType)) 
		{
			contentType = XlsxContentType; 
		}

		var result = spreadsheet.ExportToDefault(documentFormat);
		
		return new FileContentResult(result, contentType)
		{
			FileDownloadName = name
		};
	}

	public static byte[] ExportToDefault(this ASPxSpreadsheet spreadsheet, DocumentFormat documentFormat)
	{
		using var stream1 = new MemoryStream();
		
		// On Unix, an unmodified document is served as the original file's bytes when the
		// OriginalFileName path exists, so documentFormat is ignored in that case.
		if (OSEnvironment.Platform.IsUnix)
		{
			if (!spreadsheet.Document.Modified && spreadsheet.Document.DocumentProperties.Custom[OriginalFileNameProperty] != null)
			{
				var filePath = spreadsheet.Document.DocumentProperties.Custom[OriginalFileNameProperty].ToString();
				if (File.Exists(filePath))
				{
					using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
					fs.CopyTo(stream1);
				}
			}
		}
		
		// An empty stream means the Unix shortcut was skipped, the path did not exist, or the file
		// itself was empty; the document is then saved in the requested format.
		if (stream1.Length == 0)
		{
			spreadsheet.SaveCopy(stream1, documentFormat);
		}

		stream1.Position = 0;
		
		return stream1.ToArray();
	}

	public static String GetDocumentName(this ASPxSpreadsheet spreadsheet)
	{
		// The fallback name uses local time in the form document_ddMMyyyy_HHmmss.
		var defaultFileName = $"document_{DateTime.Now:ddMMyyyy_HHmmss}";
		try
		{
			var Description = spreadsheet.Document.DocumentProperties.Description;
			var Title = spreadsheet.Document.DocumentProperties.Title;
			var fileNameCell = spreadsheet.Document.DocumentProperties.Custom[OriginalFileNameProperty];
			var fileName = fileNameCell?.ToString();
			
			// Priority is Description, then Title, then the OriginalFileName property, then the
			// timestamped default; whitespace-only values count as missing.
			return String.IsNullOrWhiteSpace(Description) ? (String.IsNullOrWhiteSpace(Title) ? (String.IsNullOrWhiteSpace(fileName) ? defaultFileName : fileName) : Title) : Description ?? "";

		}
		catch (Exception) { }

		// Any exception while reading the properties also yields the timestamped default.
		return defaultFileName;
	}
	
	public static String GetDocumentNameWithoutExtension(this ASPxSpreadsheet spreadsheet)
	{
		var fileName = spreadsheet.GetDocumentName();
		// Strips both directory and extension, e.g. a stored path /data/in/report.xlsx gives
		// report.
		var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
		return fileNameWithoutExtension;
	}
}
