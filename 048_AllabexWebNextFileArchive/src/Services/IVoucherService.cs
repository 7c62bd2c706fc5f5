/*
 * Declares asynchronous steps that prepare files and cards from documents, reports or the viewer,
 * each returning a TaskArgumentsDto. CreateEcardsAsync turns FileArchiveTaskArguments into cards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Multithreading;
using Allabex.WebNext.FileArchive.Dto;
using Allabex.Core.DomainObjects.FileArchive;

namespace Allabex.WebNext.FileArchive.Services
{
    public interface IVoucherService
    {
        Task<TaskArgumentsDto> PrepareFilesAndCardsFromDocumentsAsync(
            PrepareFilesAndCardsFromDocumentsRequestDto requestDto, CancellationToken cancellationToken);
        Task<TaskArgumentsDto> PrepareFilesAndCardsFromReportsAsync(
            PrepareFilesAndCardsFromReportsRequestDto requestDto, CancellationToken cancellationToken);
        Task<TaskArgumentsDto> PrepareFilesAndCardsFromViewerAsync(
            PrepareFilesAndCardsFromViewerRequestDto requestDto, CancellationToken cancellationToken);
        /// <summary>
        /// This is the only member that reports progress, passing ProgressInfo values through the
        /// supplied IProgress.
        /// </summary>
        Task<TaskArgumentsDto> PackPrepareFilesAndCardsAsync(PackPrepareFilesAndCardsRequestDto requestDto,
            IProgress<ProgressInfo> progress, CancellationToken cancellationToken);
        Task<TaskArgumentsDto> CreateEcardsAsync(FileArchiveTaskArguments arguments, CancellationToken cancellationToken);
    }
}
