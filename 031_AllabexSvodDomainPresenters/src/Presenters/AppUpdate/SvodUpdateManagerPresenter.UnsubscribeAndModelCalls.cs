/*
 * Detaches the presenter's handlers from the update-manager view's events and defines several of
 * those handlers. Each handler passes the event arguments and cancellation token straight to the
 * model and returns its task or result. This lets the view await the model's work and get back
 * values such as a string, a count or a flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.Views.UI.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
    public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
    {
        /// <summary>
        /// Removing a handler that was never attached leaves a C# event unchanged, so each removal
        /// is harmless even if that event has no subscription.
        /// </summary>
        protected override void UnsubscribeFromViewEvents()
        {
            View.GetServerFilesAsync -= View_GetServerFilesAsync;
            View.DeleteServerFilesRegionAsync -= View_DeleteServerFilesRegionAsync;
            View.DownloadServerFileAsync -= View_DownloadServerFileAsync;
            // The removal only takes effect if View_CheckScriptAsync is the same handler that was
            // attached to CheckScriptFilterAsync.
            View.CheckScriptFilterAsync -= View_CheckScriptAsync;
            View.MoveServerFilesAsync -= View_MoveServerFilesAsync;

            View.AddServerFilesAsync -= View_AddServerFilesAsync;
            View.RemoveLockAsync -= View_RemoveLockAsync;

            View.LoadClientVersions -= View_LoadClientVersions;
            View.GetClientFilesAsync -= View_GetClientFilesAsync;
            View.DownloadClientFilesAsync -= View_DownloadClientFilesAsync;
            View.CheckClientFilesAsync -= View_CheckClientFilesAsync;
            View.AddClientFilesAsync -= View_AddClientFilesAsync;
            View.AddClientFolderAsync -= View_AddClientFolderAsync;

            View.SaveUpdChangesAsync -= View_SaveUpdChangesAsync;
            View.FillChangesAsync -= View_FillChangesAsync;

            View.ExportFormAsync -= View_ExportFormAsync;
            View.ExportInsideKSAsync -= View_ExportInsideKSAsync;
            View.ExportBetweenKSAsync -= View_ExportBetweenKSAsync;
            View.ExportDictionaryAsync -= View_ExportDictionaryAsync;

            // The base presenter's own unsubscription runs after all of this view's handlers are
            // removed.
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Passes the file list, date and comment in that order, and returns the model's string to
        /// the view unchanged.
        /// </summary>
        private async Task<string> View_AddServerFilesAsync(ISvodUpdateManagerView sender, AddServerFileEventArgs args, CancellationToken token)
        {
            var result = await Model.AddServerFilesAsync(args.Files, args.Date, args.Comment, token);

            return result;
        }

        private Task View_LoadClientVersions(ISvodUpdateManagerView sender, EventArgs args, CancellationToken token)
        {
            return Model.LoadClientVersionsAsync(token);
        }

        /// <summary>
        /// Item1 is the row whose client files the model loads.
        /// </summary>
        private Task View_GetClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token) =>
            Model.GetClientFilesAsync(args.Item1, token);

        /// <summary>
        /// Passes the row and the string argument to DownloadClientVersionAsync and returns the
        /// model's integer result.
        /// </summary>
        private async Task<int> View_DownloadClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow, string> args, CancellationToken token)
        {
            return await Model.DownloadClientVersionAsync(args.Item1, args.Item2, token);
        }

        /// <summary>
        /// Uses the model's DownloadClientFileAsync, not DownloadClientVersionAsync, with the same
        /// row and string arguments.
        /// </summary>
        private async Task<int> View_DownloadClientFilesOneZIPAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow, string> args, CancellationToken token)
        {
            return await Model.DownloadClientFileAsync(args.Item1, args.Item2, token);
        }

        private async Task<bool> View_CheckClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token)
        {
            return await Model.CheckClientFilesAsync(args.Item1, token);
        }

        /// <summary>
        /// Passes the integer and the sequence of strings as given, and completes when the model
        /// finishes adding them.
        /// </summary>
        private async Task View_AddClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<int, IEnumerable<string>> args, CancellationToken token)
        {
            await Model.AddClientFilesAsync(args.Item1, args.Item2, token);
        }
    }
}
