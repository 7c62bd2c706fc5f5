/*
 * Declares the contract between the update manager screen and its presenter. The screen raises
 * awaitable events for client and server files, scripts, exports, changes and the lock. The
 * presenter calls back to add exported files, report results as strings and switch the edit state.
 * Many payloads are grid DataRows or sets of them, wrapped in ViewEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// View of the svod update manager screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodUpdateManagerView : IBaseSvodView
    {
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<int, IEnumerable<string>>> AddClientFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<int, string>> AddClientFolderAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, AddServerFileEventArgs> AddServerFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow>> CheckClientFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow>> CheckScriptFilterAsync;
        /// <summary>
        /// Delete and move (the event below) take the same pair: the selected rows and a DateTime,
        /// both in one argument.
        /// </summary>
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<IEnumerable<DataRow>, DateTime>> DeleteServerFilesRegionAsync;
        /// <summary>
        /// Downloads take the row and a string in one argument; the server file download below uses
        /// the same pair type.
        /// </summary>
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow, string>> DownloadClientFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow, string>> DownloadServerFileAsync;
        /// <summary>
        /// The between and inside exports share ExportKSEventArgs, so their handlers read the same
        /// rule deletion, title only and source type flags. Only the event that is raised tells the
        /// handler which export was asked for.
        /// </summary>
        event AsyncViewEventHandler<ISvodUpdateManagerView, ExportKSEventArgs> ExportBetweenKSAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ExportDictionaryEventArgs> ExportDictionaryAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ExportFormEventArgs> ExportFormAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ExportKSEventArgs> ExportInsideKSAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, EventArgs> FillChangesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow>> GetClientFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<DataRow>> GetServerFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, EventArgs> LoadClientVersions;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<IEnumerable<DataRow>, DateTime>> MoveServerFilesAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, EventArgs> RemoveLockAsync;
        event AsyncViewEventHandler<ISvodUpdateManagerView, ViewEventArgs<int>> SaveUpdChangesAsync;

        /// <summary>
        /// Awaitable and cancellable: it takes the list of exported file names, one file name and a
        /// token the caller can cancel.
        /// </summary>
        System.Threading.Tasks.Task AddServerFileAsync(List<string> exportedFiles, string fileName, CancellationToken cancellationToken);
        System.Threading.Tasks.Task AfterSaveItemsAsync(DataRow item);
        /// <summary>
        /// Takes the result text after an add of server files has run; the next method does the
        /// same for a region delete.
        /// </summary>
        void FinishAddServerFiles(string result);
        void FinishDeleteServerFilesRegion(string result);
        void SetEditState(bool editState);
    }
}
