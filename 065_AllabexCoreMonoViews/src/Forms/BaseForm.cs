/*
 * Base nested form that loads its profile under ProfileKey when its handle is created and saves it
 * when it closes, provided ProfileEnabled is set. Both are skipped at design time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;

namespace Allabex.Core.MonoViews.Forms
{
    /// <summary>
    /// Базовая форма
    /// </summary>
    public class BaseForm : NestedForm, IProfileControl
    {

        protected string m_helpID;
        private bool m_profileEnabled;
        private string m_profileKey;

        /// <summary>
        /// Profiles are on by default. Because Name is set here, ProfileKey resolves to "BaseForm"
        /// unless a derived form renames itself or sets a key.
        /// </summary>
        protected BaseForm()
        {
            MinimizeBox = false;
            Name = "BaseForm";
            ShowInTaskbar = false;
            StartPosition = MonoFormStartPosition.Manual;
            ProfileEnabled = true;
        }

        #region Подключение профильных настроек

        [Description("Идентификатор контекстной справки")]
        [DefaultValue("")]
        public string HelpID
        {

            get { return m_helpID; }
            set
            {
                if (value != m_helpID)
                {
                    m_helpID = value;
                }
            }
        }

        [Description("Профиль разрешен")]
        [DefaultValue(true)]
        public bool ProfileEnabled
        {
            get { return m_profileEnabled; }
            set
            {
                m_profileEnabled = value;
            }
        }

        [Description("Ключ профиля")]
        public string ProfileKey
        {
            // A null or empty key falls back to the form's Name.
            get { return string.IsNullOrEmpty(m_profileKey) ? Name : m_profileKey; }
            set { m_profileKey = value; }
        }

        public void Initialize()
        {
        }

        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // At design time the icon and the profile load are skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
            Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex32");
            if (!ProfileEnabled) return;
            LoadProfile();
        }

        #region Base implementation

        protected override void OnClosing(CancelEventArgs e)
        {
            // Saves whether or not a closing handler has set e.Cancel.
            base.OnClosing(e);
            if (!ProfileEnabled) return;
            SaveProfile();
        }

        #endregion

        /// <summary>
        /// Gives the form a 292×273 size, loads its icon from the form's resources and names it,
        /// with layout suspended meanwhile.
        /// </summary>
        private void InitializeComponent()
        {
            var resources =
                new global::System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            SuspendLayout();
            Size = new System.Drawing.Size(292, 273);
            Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "BaseForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both load and save are keyed by ProfileKey.
        /// </summary>
        public virtual void LoadProfile()
        {
            // The flag is checked here as well as by the callers, because these public virtual
            // methods can be called directly.
            if (ProfileEnabled)
            {
                FormUtils.LoadProfile(this, ProfileKey);
            }
        }

        public virtual void SaveProfile()
        {
            if (ProfileEnabled)
            {
                FormUtils.SaveProfile(this, ProfileKey);
            }
        }
        public void ClearProfile()
        {
        }
    }
}
