/*
 * Reads the request body one multipart section at a time, using the boundary taken from the
 * content type. Each file section is copied to disk and counted in the returned summary. Any other
 * section, or one whose Content-Disposition cannot be parsed, is only recorded by its field name
 * as not uploaded.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.FileServiceds;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Allabex.WebNext.Core.Services.FileServices;

/// <summary>
/// Stores the files of a multipart/form-data upload in the "Uploads" folder of the application
/// data, each under its own name in a folder of its own.
/// </summary>
public class FileService : IFileService
{
    public async Task<FileUploadSummary> UploadFileAsync(Stream fileStream, string contentType)
    {
        // The boundary is read from the content type with its quotes removed, so
        // `multipart/form-data; boundary="xyz"` gives xyz.
        var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(contentType).Boundary).Value;
        if (string.IsNullOrWhiteSpace(boundary))
        {
            throw new InvalidDataException("Не задана граница частей запроса (boundary)");
        }

        var summary = new FileUploadSummary();
        var reader = new MultipartReader(boundary, fileStream);
        for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
        {
            if (!ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var disposition) || !disposition.IsFileDisposition())
            {
                // When parsing failed, disposition is null and an empty name is recorded.
                summary.NotUploadedFiles.Add(disposition?.Name.Value ?? string.Empty);
                continue;
            }

            // FileNameStar is used when FileName is absent. Path.GetFileName keeps only the last
            // segment, so "a/b.txt" is stored as "b.txt".
            var fileName = Path.GetFileName(disposition.FileName.Value ?? disposition.FileNameStar.Value);
            // A new folder per file keeps two files with the same name from overwriting each
            // other.
            var folder = Path.Combine(PathProvider.ApplicationDataPath, "Uploads", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, fileName);
            await using (var target = File.Create(path))
            {
                await section.Body.CopyToAsync(target);
                // The stream's length after the copy is the number of bytes written for this file.
                summary.TotalSizeUploaded += target.Length;
            }

            summary.FilePaths.Add(path);
            summary.TotalFilesUploaded++;
        }

        return summary;
    }
}
