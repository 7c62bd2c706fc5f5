/*
 * Editor service that shows a control in a drop-down, closes that drop-down, or shows a form as a
 * dialog and returns its result.
 */
namespace Allabex.Core.MonoControls
{
    public interface IWindowsFormsEditorService
    {
        void CloseDropDown();
        void DropDownControl(MonoControl control);
        MonoDialogResult ShowDialog(MonoForm dialog);
    }
}
