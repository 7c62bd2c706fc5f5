/*
 * Contract for a wrapped GTK button: clicking from code, a Click event, a button style and a
 * dialog result.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
    public interface IMonoButtonControl : IWrappedGtkWidget
    {
        void PerformClick();
        event EventHandler Click;

        MonoUIElementButtonStyle ButtonStyle { get; set; }
        MonoDialogResult DialogResult { get; set; }
    }
}
