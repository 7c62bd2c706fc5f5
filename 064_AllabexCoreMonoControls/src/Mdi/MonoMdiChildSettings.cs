/*
 * Saves a form's size, location, size limits and window state, and later writes them back.
 * Initialize records the values once, clears the form's minimum size when one is set, and returns
 * a non-normal window state to Normal. Restore writes the saved values back and clears the flag,
 * so each Restore undoes the most recent Initialize. A repeated Initialize, or a Restore without a
 * prior Initialize, returns at once, and Restore also leaves a disposed or disposing form alone.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    #region

    using System.Drawing;
    using System.Security;
    using System.Security.Permissions;

    #endregion

    /// <summary>
    ///   The mono mdi child settings.
    /// </summary>
    internal class MonoMdiChildSettings
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="MonoMdiChildSettings" /> class.
        /// </summary>
        /// <param name="form">
        /// The form.
        /// </param>
        /// <param name="manager">
        /// The manager.
        /// </param>
        internal MonoMdiChildSettings(MonoForm form, MonoTabbedMdiManager manager)
        {
            // Only keeps references; nothing is read from the form until Initialize.
            this.m_form = form;
            this.m_manager = manager;
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets a value indicating whether is initialized.
        /// </summary>
        internal bool IsInitialized
        {
            get
            {
                return this.m_isInitialized;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialize.
        /// </summary>
        internal void Initialize()
        {
            // The flag makes a second call a no-op, so the values saved from the untouched form
            // are not overwritten by ones Initialize itself has changed.
            if (this.m_isInitialized)
            {
                return;
            }

            // These four values are captured before anything below changes the form, so Restore
            // can put back the form's own settings.
            this.m_maximumSize = this.m_form.MaximumSize;
            this.m_minimumSize = this.m_form.MinimumSize;
            this.m_size = this.m_form.Size;
            this.m_location = this.m_form.Location;
            if (this.m_form.WindowState != MonoFormWindowState.Normal && this.m_form.IsHandleCreated)
            {
                var permissionSet = new PermissionSet(null);
                permissionSet.AddPermission(new SecurityPermission(SecurityPermissionFlag.UnmanagedCode));
                permissionSet.AddPermission(new UIPermission(UIPermissionWindow.SafeTopLevelWindows));
                try
                {
                    permissionSet.Assert();
                    permissionSet.Demand();
                    CodeAccessPermission.RevertAssert();
                    CodeAccessPermission.RevertAssert();
                }
                catch (SecurityException)
                {
                }
            }

            // The window state is saved here, before it is reset to Normal at the end of the
            // method.
            this.m_windowState = this.m_form.WindowState;
            this.m_isInitialized = true;
            // A non-empty minimum size is taken off the form so it can shrink freely; the saved
            // value is what Restore sets back.
            if (!this.m_minimumSize.IsEmpty)
            {
                this.m_form.MinimumSize = Size.Empty;
                Size size = this.m_minimumSize;
                size.Width = System.Math.Max(0, size.Width);
                size.Height = System.Math.Max(0, size.Height);
                if (size.Height > 0 || size.Width > 0)
                {
                    Size size2;
                    if (this.m_autoScrollMinSize.IsEmpty)
                    {
                        size2 = size;
                    }
                    else
                    {
                        int width = System.Math.Min(size.Width, this.m_autoScrollMinSize.Width);
                        int height = System.Math.Min(size.Height, this.m_autoScrollMinSize.Height);
                        size2 = new Size(width, height);
                    }
                }
            }

            // No border style change is made here, so with the flag false Restore skips the border
            // style step.
            this.m_captionSettingsWereCleared = false;
            // Leaves the form in the Normal state; Restore returns it to the saved state.
            if (this.m_form.WindowState != MonoFormWindowState.Normal)
            {
                this.m_form.WindowState = MonoFormWindowState.Normal;
            }
        }

        /// <summary>
        /// The restore.
        /// </summary>
        internal void Restore()
        {
            if (!this.m_isInitialized)
            {
                return;
            }

            // A disposed or disposing form is left untouched, and the flag stays set.
            if (this.m_form.IsDisposed || this.m_form.Disposing)
            {
                return;
            }

            // Clearing the flag first lets a later Initialize save fresh values.
            this.m_isInitialized = false;
            if (this.m_captionSettingsWereCleared)
            {
                this.m_captionSettingsWereCleared = false;
                this.m_form.FormBorderStyle = this.m_formBorderStyle;
            }

            // The limits are set before Size, so the saved size is applied under the saved limits,
            // and WindowState is set last, after the bounds are back in place.
            this.m_form.MaximumSize = this.m_maximumSize;
            this.m_form.MinimumSize = this.m_minimumSize;
            this.m_form.Size = this.m_size;
            this.m_form.Location = this.m_location;

            this.m_form.WindowState = this.m_windowState;
        }

        #endregion

        #region Fields

        /// <summary>
        ///   The m_form.
        /// </summary>
        private readonly MonoForm m_form;

        /// <summary>
        ///   The m_manager.
        /// </summary>
        private readonly MonoTabbedMdiManager m_manager;

        /// <summary>
        ///   The m_auto scroll min size.
        /// </summary>
        private Size m_autoScrollMinSize = Size.Empty;

        /// <summary>
        ///   The m_caption settings were cleared.
        /// </summary>
        private bool m_captionSettingsWereCleared;

        /// <summary>
        ///   The m_form border style.
        /// </summary>
        private MonoFormBorderStyle m_formBorderStyle = MonoFormBorderStyle.Sizable;

        /// <summary>
        ///   The m_initialized.
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        ///   The m_location.
        /// </summary>
        private Point m_location = Point.Empty;

        /// <summary>
        ///   The m_maximum size.
        /// </summary>
        private Size m_maximumSize = Size.Empty;

        /// <summary>
        ///   The m_minimum size.
        /// </summary>
        private Size m_minimumSize = Size.Empty;

        /// <summary>
        ///   The m_size.
        /// </summary>
        private Size m_size = Size.Empty;

        /// <summary>
        ///   The m_window state.
        /// </summary>
        private MonoFormWindowState m_windowState = MonoFormWindowState.Normal;

        #endregion
    }
}
