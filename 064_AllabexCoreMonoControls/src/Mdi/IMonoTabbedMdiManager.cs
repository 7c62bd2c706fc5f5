/*
 * Contract for a tabbed MDI manager: a settable Enabled with changing and changed events, the
 * parent form, and lookups of a child form's image, text and tooltip.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls.Mdi
{
    public interface IMonoTabbedMdiManager
    {
        bool Enabled { get; set; }

        MonoForm MdiParent { get; }

        event EventHandler EnabledChanging;

        event EventHandler EnabledChanged;

        Image GetFormImage(MonoForm mdiChildForm);

        string GetFormText(MonoForm mdiChildForm);

        string GetFormToolTipText(MonoForm mdiChildForm);
    }
}
