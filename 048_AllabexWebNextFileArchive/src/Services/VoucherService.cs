/*
 * Builds task arguments (card type, title, cards and the list of document links) for creating file
 * archive cards from three sources: uploaded document files, report files in a cache folder, and
 * viewer files. The preparation methods do their work at once and return completed tasks.
 * PackPrepareFilesAndCardsAsync picks the document or report path by IsDocument and reports
 * progress before and after it. Shared helpers reject a missing or empty file list and copy a
 * file's Corr and Bcorr into card attributes. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.FileArchive;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.WebNext.FileArchive.Dto;

namespace Allabex.WebNext.FileArchive.Services
{
    /// <summary>
    /// Готовит карточки архива файлов для задачи их создания: из файлов документов (карточка на
    /// документ), из построенных отчетов (карточка на файл отчета) и из файлов просмотрщика (одна
    /// карточка).
    /// </summary>
    public class VoucherService : IVoucherService
    {
        public const string ReportCardType = "REPORT";
        public const string ViewerCardType = "VIEWER";

        public Task<TaskArgumentsDto> PrepareFilesAndCardsFromDocumentsAsync(PrepareFilesAndCardsFromDocumentsRequestDto requestDto, CancellationToken cancellationToken)
        {
            var files = NotEmpty(requestDto.Files);
            // Files are grouped by DocLink, and files with no link form one group with a null key.
            // Links 5, 5 and 7 give two cards, named "Name (5)" and "Name (7)". A single group
            // keeps the request name as it is.
            var documents = files.GroupBy(file => file.DocLink).ToList();
            // Attributes come from the first file of each group, so Corr and Bcorr of the other
            // files in that group are not used.
            var ecards = documents.Select(document => new EcardInstance
            {
                Name = documents.Count == 1 ? requestDto.Name : $"{requestDto.Name} ({document.Key})",
                DocLink = document.Key,
                Files = document.Select(file => file.FilePath).ToList(),
                Attributes = Accounts(document.First())
            }).ToList();
            // The null group still gets a card but is left out of the returned link list.
            return Task.FromResult(new TaskArgumentsDto(requestDto.ObjCode, requestDto.Name, ecards,
                documents.Where(document => document.Key != null).Select(document => document.Key).ToList()));
        }

        /// <summary>
        /// Cache - папка построенных отчетов, Links - имена файлов отчетов в ней.
        /// </summary>
        public Task<TaskArgumentsDto> PrepareFilesAndCardsFromReportsAsync(PrepareFilesAndCardsFromReportsRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (requestDto.Links == null || requestDto.Links.Count == 0)
                throw new SoftException("Нет отчетов для карточек");
            var ecards = requestDto.Links.Select(link =>
            {
                // With a null Cache the link itself is used as the path.
                var path = Path.Combine(requestDto.Cache ?? "", link);
                // The first missing file throws, so no cards are returned for any of the links.
                if (!File.Exists(path))
                    throw new FileNotFoundException("Нет файла отчета", path);
                return new EcardInstance { Name = Path.GetFileNameWithoutExtension(link), Files = { path } };
            }).ToList();
            // Report cards carry no DocLink, so the link list is empty.
            return Task.FromResult(new TaskArgumentsDto(ReportCardType, "Отчеты", ecards, new List<string>()));
        }

        public Task<TaskArgumentsDto> PrepareFilesAndCardsFromViewerAsync(PrepareFilesAndCardsFromViewerRequestDto requestDto, CancellationToken cancellationToken)
        {
            var files = NotEmpty(requestDto.Files);
            // DocumentName "Act" with VariantName "v2" gives "Act - v2". An empty variant leaves
            // just the document name.
            var name = string.IsNullOrEmpty(requestDto.VariantName) ? requestDto.DocumentName : $"{requestDto.DocumentName} - {requestDto.VariantName}";
            // All files go onto one card, but its DocLink and account attributes come only from
            // the first file.
            var ecard = new EcardInstance { Name = name, DocLink = files[0].DocLink, Files = files.Select(file => file.FilePath).ToList(), Attributes = Accounts(files[0]) };
            // The DATE entries are joined with ";", so ["a", "b"] becomes "a;b". An empty or null
            // list adds no DATE attribute.
            if (requestDto.DateInfo is { Count: > 0 })
                ecard.Attributes["DATE"] = string.Join(";", requestDto.DateInfo);
            // Each non-null link appears once, even when several files share it.
            return Task.FromResult(new TaskArgumentsDto(ViewerCardType, requestDto.DocumentName, new List<EcardInstance> { ecard },
                files.Where(file => file.DocLink != null).Select(file => file.DocLink).Distinct().ToList()));
        }

        public async Task<TaskArgumentsDto> PackPrepareFilesAndCardsAsync(PackPrepareFilesAndCardsRequestDto requestDto, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressInfo(requestDto.IsDocument ? "Подготовка карточек документов" : "Подготовка карточек отчетов") { Percent = 0 });
            // Only the Documents or the Reports part of the request is read, depending on
            // IsDocument.
            var result = requestDto.IsDocument
                ? await PrepareFilesAndCardsFromDocumentsAsync(requestDto.Documents, cancellationToken).ConfigureAwait(false)
                : await PrepareFilesAndCardsFromReportsAsync(requestDto.Reports, cancellationToken).ConfigureAwait(false);
            progress?.Report(new ProgressInfo($"Подготовлено карточек: {result.Ecards.Count}") { Percent = 100 });
            return result;
        }

        public Task<TaskArgumentsDto> CreateEcardsAsync(FileArchiveTaskArguments arguments, CancellationToken cancellationToken)
        {
            // The stored arguments are passed on without any checks or changes.
            return Task.FromResult(new TaskArgumentsDto(arguments.CardType, arguments.Title, arguments.Ecards, arguments.DocLinkList));
        }

        private static List<FileInfoCorrBcorr> NotEmpty(List<FileInfoCorrBcorr> files)
        {
            if (files == null || files.Count == 0)
                throw new SoftException("Нет файлов для карточек");
            return files;
        }

        /// <summary>
        /// Счета документа как атрибуты карточки.
        /// </summary>
        private static Dictionary<string, string> Accounts(FileInfoCorrBcorr file)
        {
            var attributes = new Dictionary<string, string>();
            // A null or empty value leaves its key out, so the card may have neither attribute.
            if (!string.IsNullOrEmpty(file.Corr))
                attributes["CORR"] = file.Corr;
            if (!string.IsNullOrEmpty(file.Bcorr))
                attributes["BCORR"] = file.Bcorr;
            return attributes;
        }
    }
}
