/*
 * Switches the current cursor to a wait cursor for the lifetime of the object and, with the
 * message constructor, also shows a balloon desktop alert. Dispose closes any alert and restores
 * the cursor saved at construction, so a using block restores it even when the work throws.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using System;

namespace Allabex.Core.MonoViews.Forms
{
    public sealed class WaitCursor : IDisposable
    {
        private readonly MonoCursor m_oldCursor;
        private readonly MonoDesktopAlert m_ultraDesktopAlert;

        public WaitCursor()
          : this(MonoCursors.WaitMonoCursor)
        {
        }

        public WaitCursor(MonoCursor cursor)
        {
            // The previous cursor is captured before it is replaced, so Dispose can put it back.
            this.m_oldCursor = MonoCursor.Current;
            MonoCursor.Current = cursor;
        }

        public WaitCursor(string message)
          : this(MonoCursors.WaitMonoCursor)
        {
            MonoDesktopAlert monoDesktopAlert = new MonoDesktopAlert();
            monoDesktopAlert.Style = MonoDesktopAlertStyle.Balloon;
            monoDesktopAlert.ButtonStyle = MonoUIElementButtonStyle.Office2007QuickAccessToolbarButton;
            // AutoClose is off so the balloon stays up until Dispose closes it.
            monoDesktopAlert.AutoClose = MonoDefaultableBoolean.False;
            monoDesktopAlert.AnimationSpeed = MonoAnimationSpeed.UltraFast;
            monoDesktopAlert.Opacity = 1f;
            monoDesktopAlert.Appearance.Image = ResourceProvider.ResourceProvider.LoadImage("allabex");
            monoDesktopAlert.CaptionAreaAppearance.Image = ResourceProvider.ResourceProvider.LoadImage("wait");
            this.m_ultraDesktopAlert = monoDesktopAlert;
            this.m_ultraDesktopAlert.Show("Сообщение", message);
        }

        public void Dispose()
        {
            // The alert exists only when the message constructor was used; the cursor is restored
            // in every case.
            if (this.m_ultraDesktopAlert != null)
            {
                this.m_ultraDesktopAlert.AnimationSpeed = MonoAnimationSpeed.Slow;
                this.m_ultraDesktopAlert.CloseAll();
            }
            MonoCursor.Current = this.m_oldCursor;
        }
    }
}
