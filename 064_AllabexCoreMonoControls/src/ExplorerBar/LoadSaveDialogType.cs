/*
 * Internal two-way choice between a load dialog and a save dialog. Load is the zero value.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    internal enum LoadSaveDialogType
    {
        Load,
        Save
    }
}
