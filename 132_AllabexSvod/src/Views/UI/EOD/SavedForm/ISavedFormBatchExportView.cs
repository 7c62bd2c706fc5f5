/*
 * Declares the contract of the batch export screen of saved reports: five events the view raises,
 * each with its own args class from this folder, and the methods that can be called back on the
 * view. Budget links, form links, a target path with settings, and file paths are what the view
 * hands over.
 */
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// View of the saved form batch export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormBatchExportView : Allabex.Svod.Views.UI.Abstract.IBaseSvodView
    {
        event ViewEventHandler<ISavedFormBatchExportView, CreateBatchExportEventArgs> CreateBatchExport;
        event ViewEventHandler<ISavedFormBatchExportView, DeleteFilesEventArgs> DeleteFiles;
        /// <summary>
        /// Two separate requests: GetFilesForDelete sends one folder Path, while DeleteFiles sends
        /// the chosen paths as a list in Pathes.
        /// </summary>
        event ViewEventHandler<ISavedFormBatchExportView, GetFilesForDeleteEventArgs> GetFilesForDelete;
        event ViewEventHandler<ISavedFormBatchExportView, LoadBatchExportFormsEventArgs> LoadBatchExportForms;
        event ViewEventHandler<ISavedFormBatchExportView, LoadBatchExportInformationEventArgs> LoadBatchExportInformation;

        void AfterDeleteFiles(DataTable dt);
        /// <summary>
        /// Two overloads of this method exist: one takes no argument, and the next takes the forms
        /// typed only as object.
        /// </summary>
        void AfterLoadBatchExportForms();
        void AfterLoadBatchExportForms(object forms);
        void AfterLoadBatchExportInformation();
        void ExportCompleted(bool value);
        void ShowDeleteFiles(DataTable value);
        void ShowProtocol(DataTable protocol);
    }
}
