/*
 * Exports a document's structure, either as plain text or as a zip archive. The request goes
 * through the adapter to get the structure text and a list of extra files. With no extra files the
 * text goes back directly. Otherwise the text and each extra file are written into a fresh
 * temporary folder under the uploads root, and that folder is compressed and returned as a zip.
 * Progress and per-file failures are pushed to the calling client over SignalR, keyed by its
 * client and request ids.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Archiver;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер выгрузки структуры документа
    /// </summary>
    [UserSessionIsAuthorized("IsGeneralAdmin")]
    public class UnloadDocStructureController : BaseController<UnloadDocStructureAdapter>
    {
        /// <summary>
        /// Интерфейс реализующий работу с изображениями
        /// </summary>
        private readonly IImagesListProvider m_imagesListProvider;

        /// <summary>
        /// Архиватор
        /// </summary>
        private readonly SevenZipArchiver m_archiver;

        public UnloadDocStructureController(
            IProxy<UnloadDocStructureAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor,
            IImagesListProvider imagesListProvider,
            SevenZipArchiver archiver)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_imagesListProvider = imagesListProvider;
            m_archiver = archiver;
        }

        /// <summary>
        /// Выгрузка структуры документа
        /// </summary>
        /// <param name="requestDto">DTO реквеста</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns></returns>
        public async Task<ActionResult> UnloadDocStructure([FromBody] UnloadDocStruRequestDto requestDto, CancellationToken cancellationToken)
        {
            // The controller attribute already demands general-admin rights, and the session check
            // below repeats that check inside the action.
            if (!ModelState.IsValid)
                return ModelStateError();

            if (!UserSession.IsGeneralAdmin)
                return Forbid();

            var argum = new CommandArguments(DataSource);
            // This call sits outside the try block below, so an adapter failure is not turned into
            // a BadRequest or a client message here.
            var document = await AdapterProxy.ExecuteAsync(a => a.UnloadDocStructureAsync(argum, requestDto.objectLinks, cancellationToken), cancellationToken).ConfigureAwait(false);

            try
            {
                // With no extra files there is nothing to bundle, so the structure text is sent as
                // is and no temporary folder is created.
                if (document.AdditionalFiles.Count == 0)
                {
                    var resultContent = new ContentResult
                    {
                        Content = document.Data,
                        ContentType = "text/plain",
                        StatusCode = 200
                    };
                    return resultContent;
                }
                else
                {
                    var path = PathProvider.GetCommonPhysicalUploads();
                    // The random name loses its extension and is upper-cased, giving something
                    // like "tmpABCD1234". It names the temporary folder, the structure text file,
                    // the local extra files and the zip, so one export's files never mix with
                    // another's.
                    var prefix = "tmp" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName())
                        .ToUpper();
                    // On Windows this turns backslashes into forward slashes. On Unix both
                    // separators are '/', so nothing changes.
                    var unloadPath = Path.Combine(path, prefix).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    await UtilsFile.CreateDirectoryAsync(unloadPath);
                    // Записываем структуру в файл
                    await WriteFileAsync(Path.Combine(unloadPath, prefix + ".txt").Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), document.Data, cancellationToken);
                    foreach (var item in document.AdditionalFiles)
                    {
                        // Files run one at a time. A failing file is logged and reported inside
                        // ProcessAdditionalFileAsync and does not stop the loop, so the archive is
                        // still built from whatever was written.
                        await ProcessAdditionalFileAsync(item, unloadPath, prefix, cancellationToken);
                    }

                    // Tells the client that all files are in place and the zip step is next.
                    await CustomProgress(new {
                        isZip = true
                    });

                    var archiveName = prefix + ".zip";
                    var archivePath = Path.Combine(path, archiveName).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                    // The zip goes next to the temporary folder, not inside it, so the folder
                    // being compressed does not contain its own archive.
                    m_archiver.CompressDirectory(unloadPath, archivePath, true);
                    // The stream is not disposed here because it is handed to the file result,
                    // which writes it to the response.
                    var zipStream = System.IO.File.Open(archivePath, FileMode.Open);
                    return File(zipStream, "application/zip", archiveName);
                }
            } catch (Exception ex) {
                // Archive and I/O errors reach the client both as a progress message and as the
                // 400 response text.
                await CustomProgress(new {
                    isZip = true,
                    message = "Ошибка! \n" + ex.Message
                });
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Записывает файл в файловую систему
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        /// <param name="data">Данные для записи</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns></returns>
        private async Task WriteFileAsync(string path, string data, CancellationToken cancellationToken)
        {
            // Line endings are made CR+LF before encoding, so every text file in the export uses
            // the same endings.
            data = NormalizeLines(data);

            await using var fileStream = System.IO.File.Create(path);
            // GetBytes returns the encoded text without a byte-order mark.
            var dataBytes = new UTF8Encoding().GetBytes(data);
            await fileStream.WriteAsync(dataBytes, cancellationToken);
        }

        /// <summary>
        /// Обрабатывает дополнительный файл (получает и записывает клиенту)
        /// </summary>
        /// <param name="additionalFile">Информация о дополнительном файле</param>
        /// <param name="unloadPath">Папка выгрузки</param>
        /// <param name="prefix">Префикс файла</param>
        /// <param name="cancellationToken">Токен отмены</param>
        private async Task ProcessAdditionalFileAsync(DocumentStructureFile additionalFile, string unloadPath, string prefix, CancellationToken cancellationToken)
        {
            try
            {
                if (additionalFile.RemoteData) {
                    // RemoteFilePath may list several paths separated by ';', and all of them are
                    // asked for. Only the first entry of the result is used below.
                    var uploadFilesInfo = await m_imagesListProvider.DownloadFilesAsync(additionalFile.RemoteFilePath.Split(';'), false, false, false, "", "", cancellationToken).ConfigureAwait(false);

                    // An empty or null result becomes an exception, so the catch below reports the
                    // file as skipped.
                    if (uploadFilesInfo == null || !uploadFilesInfo.Any())
                        throw new FileNotFoundException("Remote files not found.");

                    // A downloaded file keeps its own FileName in the export folder, with no
                    // prefix added.
                    await UtilsFile.MoveFileAsync(uploadFilesInfo[0].FilePath, Path.Combine(unloadPath, additionalFile.FileName).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                }
                else
                {
                    // Inline file data gets the export prefix, e.g. "tmpABCD1234_notes.txt".
                    var filename = prefix + "_" + additionalFile.FileName;
                    await WriteFileAsync(Path.Combine(unloadPath, filename).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), additionalFile.FileData, cancellationToken);
                }
            }
            catch (Exception e)
            {
                // Any exception for this file, whether from downloading, moving or writing, ends
                // up here, so the caller's loop goes on to the next file.
                await LogFileError(additionalFile.FileName, e);
            }
        }

        /// <summary>
        /// Записывает в лог информацию об ошибке файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="ex"></param>
        /// <returns></returns>
        private async Task LogFileError(string fileName, Exception ex)
        {
            await ErrorManager.LogError(UserSession, ex, Logger, "Архивирование файла", "");
            // The message uses <br> line breaks and removes every "#msg#" marker from the
            // exception text before it is shown to the user.
            await CustomProgress(new {
                isZip = true,
                message = fileName + " пропущен! <br>" + ex.Message.Replace("#msg#", "") + "<br>"
            });
        }

        private async Task CustomProgress(object arg1) {
            // Every progress message goes to the client named by ClientId and carries RequestId,
            // so the client can match it to its pending export.
            await SignalRHub.ClientProxy(ClientId, "CustomProgress", arg1, RequestId);
        }

        /// <summary>
        /// Нормализор перехода на новую строку
        /// </summary>
        /// <param name="data">Строка</param>
        /// <returns>Возвращает строку с нормализованными строками</returns>
        private static string NormalizeLines(string data)
        {
            // Null or empty text is returned unchanged, so WriteFileAsync still creates the file.
            if (string.IsNullOrEmpty(data))
                return data;

            // Все переносы мы приводим сначала к LF, а уже из него ко CR+LF.
            data = data.Replace("\r\n", "\n");
            // Running "\r\n" first matters. Otherwise each CR+LF would become two LFs and then two
            // line breaks. Example: "a\r\nb\rc" becomes "a\nb\nc", then "a\r\nb\r\nc".
            data = data.Replace("\r", "\n");

            return data.Replace("\n", "\r\n");
        }
    }
}
