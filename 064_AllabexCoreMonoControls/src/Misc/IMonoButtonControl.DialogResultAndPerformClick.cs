/*
 * Button contract: a settable dialog result and a method to perform a click from code.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public interface IMonoButtonControl
    {
        MonoDialogResult DialogResult { get; set; }

        void PerformClick();
    }
}
