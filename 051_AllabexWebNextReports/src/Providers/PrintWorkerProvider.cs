/*
 * Prepares the files of a finished print task for opening: it restores the task's print result and
 * downloads its result files into a per-task folder. OpenFileAsync first looks up the
 * PrintResultData in session storage, keyed by client id and task id. If it isn't there, it
 * decodes the compressed JSON sent with the request and stores it in the session for later calls.
 * It then ensures a folder named after the task id under the user's report directory, and replaces
 * ResultFiles with the names of the local copies. Each failing stage returns its own
 * OpenFileStatus instead of throwing.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Reports.DomainObjects.ReportManager;
using Microsoft.Extensions.Logging;
using Allabex.Json;
using Allabex.WebNext.Reports.Dto.PrintWorker;
using Newtonsoft.Json;
using Allabex.Core;
using System.IO;

namespace Allabex.WebNext.Reports.Providers;

public class PrintWorkerProvider
{
    private readonly IImagesListProvider m_imagesListProvider;
    private readonly ISessionStorage m_sessionStorage;
    private readonly UserSession m_userSession;
    private readonly ILogger<PrintWorkerProvider> m_logger;

    /// <summary>
    /// The user session is captured once at construction, so each instance stays tied to the
    /// session that was current when it was created.
    /// </summary>
    public PrintWorkerProvider(
        IImagesListProvider imagesListProvider,
        ISessionStorage sessionStorage,
        IUserSessionAccessor userSessionAccessor,
        ILoggerFactory loggerFactory)
    {
        m_imagesListProvider = imagesListProvider;
        m_sessionStorage = sessionStorage;
        m_userSession = userSessionAccessor.UserSession;
        m_logger = loggerFactory.CreateLogger<PrintWorkerProvider>();
    }

    public async Task<OpenFileResult> OpenFileAsync(OpenFileRequestDto openFileRequestDto, CancellationToken cancellationToken)
    {
        var openFileResult = await GetPrintResultAsync(
            openFileRequestDto.TaskId,
            openFileRequestDto.ResultData,
            cancellationToken);

        // A failed lookup, or a result without PrintResult, is returned as is before any folder is
        // touched.
        if (openFileResult.Status != OpenFileStatus.Success || openFileResult.PrintResult == null)
        {
            return openFileResult;
        }

        var directoryInfo = GetDirectoryInfo(openFileRequestDto.TaskId);
        // GetDirectoryInfo swallows creation errors, so Exists is the only sign that the folder
        // could not be made.
        if (!directoryInfo.Exists)
        {
            return OpenFileResult.Error(OpenFileStatus.UnableCreateTempDirectory);
        }

        try
        {
            // ResultFiles is replaced in place. Files that can't be fetched are left out rather
            // than failing the call, because GetLocalFileAsync catches its own errors.
            openFileResult.PrintResult.ResultFiles = await GetFilesAsync(
                openFileResult.PrintResult.ResultFiles,
                directoryInfo,
                cancellationToken);
        }
        catch (Exception e)
        {
            m_logger.LogError(e, "unable retreive file(s) from upload service");
            return OpenFileResult.Error(OpenFileStatus.UnableRetreiveFromService);
        }

        return openFileResult;
    }

    /// <summary>
    /// Возвращает существующий или создает новый каталог,
    /// вызов Create() *не* бросает исключение если как минимум
    /// один родительский каталог не существует
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns>DirectoryInfo</returns>
    private DirectoryInfo GetDirectoryInfo(Guid taskId)
    {
        var userDepDirectory = PathProvider.UserRepGenPhysical(m_userSession);
        var taskDirectoryInfo = new DirectoryInfo(Path.Combine(userDepDirectory, $"{taskId}"));

        // An existing folder is reused, so repeated opens of the same task share files that were
        // already downloaded.
        if (taskDirectoryInfo.Exists) return taskDirectoryInfo;
        try
        {
            taskDirectoryInfo.Create();
        }
        catch (Exception e)
        {
            m_logger.LogError(e, "unable create temp directory");
        }
        return taskDirectoryInfo;
    }

    private async Task<OpenFileResult> GetPrintResultAsync(Guid taskId, string resultData, CancellationToken cancellationToken)
    {
        // пытаемся извлечь результаты печати из сессии
        var printResultData = await m_sessionStorage.GetAsync<PrintResultData>(
            m_userSession.ClientId,
            $"{taskId}",
            cancellationToken);

        if (printResultData != null)
        {
            m_logger.LogInformation("PrintResultData retreived from session storage by {TaskId}", taskId);
            return OpenFileResult.Success(printResultData);
        }

        // пытаемся извлечь результаты печати из параметров запроса
        try
        {
            var decompressed = JsonUtils.DecompressString(resultData);
            printResultData = JsonConvert.DeserializeObject<PrintResultData>(decompressed);
            // Storing the result here lets later calls for this task id take the session branch
            // and skip decompression. Any failure in decompressing, deserializing or storing gives
            // UnsupportedLink.
            await m_sessionStorage.PutAsync(m_userSession.ClientId, $"{taskId}", printResultData, cancellationToken);
            return OpenFileResult.Success(printResultData);
        }
        catch (Exception e)
        {
            m_logger.LogError(e, "error on retreive PrintResultData from request parameter ResultData: {ResultData}", resultData);
            return OpenFileResult.Error(OpenFileStatus.UnsupportedLink);
        }
    }

    private async Task<List<string>> GetFilesAsync(List<string> files, DirectoryInfo directoryInfo, CancellationToken cancellationToken)
    {
        var result = new List<string>();
        foreach (var path in files)
        {
            var localFilePath = await GetLocalFileAsync(path, directoryInfo, cancellationToken);
            // An empty string marks a skipped or failed file and is dropped, so the result can be
            // shorter than files.
            if (!string.IsNullOrWhiteSpace(localFilePath))
            {
                result.Add(localFilePath);
            }
        }

        return result;
    }

    private async Task<string> GetLocalFileAsync(string path, DirectoryInfo directoryInfo, CancellationToken cancellationToken = default)
    {
        try
        {
            // Only paths that start with UPLOAD are downloaded. Any other path is logged and
            // yields an empty string.
            if (!path.StartsWith("UPLOAD"))
            {
                m_logger.LogWarning("incorrect path: {Path}", path);
                return string.Empty;
            }

            var localFilePath = Path.Combine(directoryInfo.FullName, PathProvider.GetFileNamePlatformSafe(path));
            // A file already in the task folder is not downloaded again. Two paths that map to the
            // same platform-safe name share one local file.
            if (File.Exists(localFilePath))
            {
                m_logger.LogInformation("file already downloaded from service: {LocalFilePath}", localFilePath);
                return PathProvider.GetFileNamePlatformSafe(localFilePath);
            }

            var (stream, _) = await m_imagesListProvider.DownloadFileAsync(path, false, false, cancellationToken);
            await using var fileStream = File.Create(localFilePath);
            try
            {
                // The downloaded stream is rewound before copying, so it has to be seekable.
                stream.Seek(0, SeekOrigin.Begin);
                await stream.CopyToAsync(fileStream, cancellationToken);
            }
            catch
            {
                // A failed copy deletes the partial file, so a later call won't mistake it for a
                // finished download. The rethrow lands in the outer catch, which logs it and
                // returns an empty string.
                await fileStream.DisposeAsync();
                File.Delete(localFilePath);
                throw;
            }
            return PathProvider.GetFileNamePlatformSafe(localFilePath);
        }
        catch (Exception e)
        {
            m_logger.LogError(e, "get local file failed");
            return string.Empty;
        }
    }
}
