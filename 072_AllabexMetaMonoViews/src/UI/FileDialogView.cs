/*
 * Wraps the open, save and folder-browser dialogs behind IFileDialogView. Each method copies a
 * settings object onto a new dialog, shows it, and returns a result object. Each dialog is
 * disposed by its using block only after its selections have been read.
 */
namespace Allabex.Meta.MonoViews.UI {
    using Allabex.Core.MonoControls.Dialogs;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Meta.Views;
    using Allabex.Meta.DomainObjects;

    public class FileDialogView : NestedFormView, IFileDialogView {

        #region Constructors
        public FileDialogView() {
        }
        #endregion

        #region Methods

        public FileDialogResult ShowOpenFileDialog(FileDialogSettings settings) {
            using (OpenFileDialog dialog = new OpenFileDialog {
                DefaultExt = settings.DefaultExt,
                FileName = settings.FileName,
                Filter = settings.Filter,
                InitialDirectory = settings.InitialDirectory,
                Title = settings.Title
            }) {
                var result = dialog.ShowDialog();

                // DialogResult is true only for OK. File names are copied whatever the outcome, so
                // callers must check DialogResult before using them.
                return new FileDialogResult {
                    DialogResult = result == Core.MonoControls.MonoDialogResult.OK,
                    FileName = dialog.FileName,
                    FileNames = dialog.FileNames
                };
            }
        }

        /// <summary>
        /// Mirrors ShowOpenFileDialog with a save dialog and the same settings fields.
        /// </summary>
        public FileDialogResult ShowSaveFileDialog(FileDialogSettings settings) {
            using (SaveFileDialog dialog = new SaveFileDialog {
                DefaultExt = settings.DefaultExt,
                FileName = settings.FileName,
                Filter = settings.Filter,
                InitialDirectory = settings.InitialDirectory,
                Title = settings.Title
            }) {
                var result = dialog.ShowDialog();

                return new FileDialogResult {
                    DialogResult = result == Core.MonoControls.MonoDialogResult.OK,
                    FileName = dialog.FileName,
                    FileNames = dialog.FileNames
                };
            }
        }

        /// <summary>
        /// Same pattern with a folder browser; the result carries only the selected path and the OK
        /// flag.
        /// </summary>
        public FolderDialogResult ShowFolderBrowserDialog(FolderDialogSettings settings) {
            using (var dialog = new FolderBrowserDialog {
                Description = settings.Description,
                SelectedPath = settings.SelectedPath,
                ShowNewFolderButton = settings.ShowNewFolderButton
            }) {
                var result = dialog.ShowDialog();

                return new FolderDialogResult {
                    DialogResult = result == Core.MonoControls.MonoDialogResult.OK,
                    SelectedPath = dialog.SelectedPath
                };
            }
        }

        public string GetComputerName() {
            string result = string.Empty;

            return result;
        }
        #endregion
    }
}
