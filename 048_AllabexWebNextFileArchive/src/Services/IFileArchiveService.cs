/*
 * Declares the contract for the file archive's ecard operations: loading card data, properties and
 * access rules, saving new, edited or batched cards and access rules, copying folders, restoring
 * cards, importing a file into a folder and building response documents. Every member except
 * GetFileArchiveDataSource and CleanUp returns a Task and takes a CancellationToken. Save-style
 * members report their outcome through an ISaveResult or SaveResult object.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.FileArchive.DomainObjects;
using Allabex.WebNext.FileArchive.Dto;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainObjects.FileArchive;

namespace Allabex.WebNext.FileArchive.Services
{
    public interface IFileArchiveService
    {
        /// <summary>
        /// The result is typed only as object, so callers must know the concrete shape that comes
        /// back.
        /// </summary>
        Task<object> LoadEcardDataAsync(LoadEcardRequestDto requestDto, CancellationToken cancellationToken);
        Task<EcardPropertiesOutcome> LoadEcardPropertiesAsync(int ecardLink, CancellationToken cancellationToken);
        Task<EcardAccessRulesDto> LoadEcardAccessRulesAsync(EcardAccessRulesRequestDto requestDto,
            CancellationToken cancellationToken);
        DataSource GetFileArchiveDataSource();
        /// <summary>
        /// The caller supplies the logger, so log output goes to the caller's category.
        /// </summary>
        Task<string> GetEcardGuidAsync(string objectCode, string link, ILogger logger, CancellationToken cancellationToken);
        Task<bool> GetShowAllCardsNastrAsync(CancellationToken cancellationToken);
        Task SetAnaliticsAsync(List<int> links, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike SetAnaliticsAsync, this takes string links plus an object code, and it receives
        /// an existing FileArchiveSaveResult.
        /// </summary>
        Task ServiceModuleSetAnaliticsAsync(List<string> links, string objectCode, FileArchiveSaveResult saveResult,
            CancellationToken cancellationToken);
        Task<ISaveResult> SaveEcardAccessRulesAsync(EcardAccessRulesRequestDto requestDto,
            CancellationToken cancellationToken);
        Task<ISaveResult> SaveNewEcardAsync(SaveEcardChangesRequestDto requestDto, CancellationToken cancellationToken);
        Task<ISaveResult> SaveEditEcardAsync(SaveEcardChangesRequestDto requestDto, CancellationToken cancellationToken);
        /// <summary>
        /// Item1 carries the save result and Item2 carries a separate flag.
        /// </summary>
        Task<Tuple<ISaveResult, bool>> SaveEcardsAsync(SaveEcardsRequestDto requestDto, CancellationToken cancellationToken);
        Task<SaveResult> CopyFoldersAsync(FileArchiveForwardParams forwardParams, CancellationToken cancellationToken);
        Task<object> CreateSliceAsync(int folderLink, CancellationToken cancellationToken);
        /// <summary>
        /// The FileArchiveTaskArguments returned here match the argument type of
        /// IVoucherService.CreateEcardsAsync.
        /// </summary>
        Task<FileArchiveTaskArguments> CreateResponseDocumentAsync(int link, string variables,
            CancellationToken cancellationToken);
        /// <summary>
        /// This is synchronous and takes a caller-supplied logger.
        /// </summary>
        void CleanUp(CleanupRequestDto requestDto, ILogger logger);
        Task<SaveResult> RestoreEcardsAsync(List<int> ecardList, CancellationToken cancellationToken);
        Task<SaveResult> DoControllerMethodAsync(FileArchiveForwardParams forwardParams,
            CancellationToken cancellationToken);
        Task<SaveResult> ImportAsync(int folderLink, string filePath, CancellationToken cancellationToken);
    }
}
