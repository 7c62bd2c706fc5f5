/*
 * Uploads a file from a stream, given its content type, and returns an upload summary.
 */
using System.Threading.Tasks;
using System.IO;
using Allabex.WebNext.Core.Dto;

namespace Allabex.WebNext.Core.FileServiceds;

public interface IFileService
{
    Task<FileUploadSummary> UploadFileAsync(Stream fileStream, string contentType);
}
