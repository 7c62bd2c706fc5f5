using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The file and folder choosers of the user interface.
    /// </summary>
    public interface IFileDialogView : IBaseView
    {
        FileDialogResult ShowOpenFileDialog(FileDialogSettings settings);

        FileDialogResult ShowSaveFileDialog(FileDialogSettings settings);

        FolderDialogResult ShowFolderBrowserDialog(FolderDialogSettings settings);

        string GetComputerName();
    }
}
