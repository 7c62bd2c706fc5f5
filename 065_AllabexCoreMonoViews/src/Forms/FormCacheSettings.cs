/*
 * Lets the user edit the cache storage type, cache server address and port, service timeout and
 * offline mode, and stores them in the shared platform configuration. OnLoad fills the embedded
 * settings control from that configuration and records the current offline flag in m_isOffline.
 * ApplyChanges is called by both Apply and OK; it normalises and validates the server address,
 * writes the values into the configuration and saves it, and OK closes the form only when it
 * succeeds. When the form closes with a Cancel result, the configuration section is refreshed and
 * the offline flag is reset to the snapshot.
 */
using System;
using System.Windows.Forms;

namespace Allabex.Core.MonoViews.Forms
{
    using System.Drawing;
    using Allabex.Core.Configuration;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoViews.Abstract;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.UI;
    using Allabex.Core.Utils;
    using Allabex.Webservice.Lib;

    /// <summary>
    /// Форма для конфигурирования параметров кэша.
    /// </summary>
    public class FormCacheSettings : NestedForm
    {
        #region Variables

        /// <summary>
        /// Offline flag as last loaded or saved. OnClosing writes it back on cancel, so Apply
        /// followed by Cancel keeps the applied value rather than the one shown at load.
        /// </summary>
        private bool m_isOffline;
        private KSPanel ksPanel1;
        private KSSeparatorLine ksSeparatorLine2;
        private MonoButton btnAccept;
        private MonoButton btnOK;
        private MonoButton btnCancel;
        private MonoCheckEditor uceIsOffline;
        private CacheSettingsControl cacheSettingsControl1;

        #endregion //Variables

        #region Properties

        /// <summary>
        /// Определяет, изменены ли настройки кэша.
        /// </summary>
        public bool IsChanged { get; private set; }

        #endregion //Properties

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public FormCacheSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Вызывает событие Load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            cacheSettingsControl1.uteCacheServer.Text = LoginView.ResolveCacheServer(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
            cacheSettingsControl1.uteCacheServerPort.Value = LoginView.ResolveCacheServerPort(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
            cacheSettingsControl1.CacheServiceTimeout.Value = CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheServiceTimeout;
            // The checkbox and the snapshot start from the same configured value, so cancelling
            // without applying restores exactly what was loaded.
            this.uceIsOffline.Checked = this.m_isOffline = CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline;
        }

        /// <summary>
        /// Вызывает событие Closing.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // btnCancel carries the Cancel result. btnOK has no result of its own and sets OK only
            // after ApplyChanges succeeds, so a failed validation cannot reach this restore path
            // as OK.
            if (DialogResult == MonoDialogResult.Cancel)
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Instance.RefreshSection();
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline = m_isOffline;
            }
        }

        /// <summary>
        /// Обработчик события Click на кнопке OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // On a validation error the form stays open with the user's input intact so the field
            // can be corrected.
            if (!ApplyChanges())
                return;

            DialogResult = MonoDialogResult.OK;
            Close();
        }

        /// <summary>
        /// Обработчик события Click на кнопке Применить.
        /// </summary>
        private void btnAccept_Click(object sender, EventArgs e)
        {
            this.ApplyChanges();
        }

        /// <summary>
        /// Сохраняет сделанные изменения.
        /// </summary>
        private bool ApplyChanges()
        {
            var type = cacheSettingsControl1.SelectedCacheStorageType;

            var serverAddress = cacheSettingsControl1.uteCacheServer.Text;
            var port = (int)Convert.ToUInt32(cacheSettingsControl1.uteCacheServerPort.Value);
            var serviceTimeout = (int)Convert.ToUInt32(cacheSettingsControl1.CacheServiceTimeout.Value);
            // Validate server address

            string cacheServer = serverAddress.Trim().Replace('\\', '/');

            if (!cacheServer.Contains(Uri.SchemeDelimiter))
            {
                cacheServer = Uri.UriSchemeNetTcp + Uri.SchemeDelimiter + cacheServer;
            }

            try
            {
                var addressBuilder = new UriBuilder(new Uri(cacheServer));
                try
                {
                    // UriBuilder rejects ports outside -1..65535. For Awcfhcs storage this aborts
                    // with a message; for other storage types the error is ignored and the address
                    // keeps whatever port was parsed from the text.
                    addressBuilder.Port = port;
                }
                catch (Exception)
                {
                    if (type == CacheStorageType.Awcfhcs)
                    {
                        ChooseBox.ShowError(
                            "Некорректное значение в поле Порт сервера кэша",
                            "Ошибка");

                        return false;
                    }
                }

                serverAddress = addressBuilder.ToString();
            }
            catch (Exception)
            {
                // If the text cannot be parsed as a URI and the storage type is not Awcfhcs,
                // serverAddress stays as the raw field text and is saved unchanged.
                if (type == CacheStorageType.Awcfhcs)
                {
                    ChooseBox.ShowError(
                        "Некорректное значение в поле Сервер кэша",
                        "Ошибка");

                    return false;
                }
            }

            // Offline mode is cleared when caching is disabled, after a warning, and the cleared
            // checkbox value is what gets saved below.
            if (!CacheHelper.CachingEnabled &&
                uceIsOffline.Checked)
            {
                ChooseBox.Show(
                    "При отключенном кэшировании невозможна работа в автономном режиме",
                    "Внимание",
                    ChooseIcons.Warning);
                uceIsOffline.Checked = false;
            }

            CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType = type;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheServer = serverAddress;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheServiceTimeout = serviceTimeout;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline = uceIsOffline.Checked;
            // Persists all the values assigned above in a single save.
            CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ForceSaveConfiguration();
            // Refreshing the snapshot means a later Cancel will not undo the offline flag saved
            // here.
            m_isOffline = uceIsOffline.Checked;
            IsChanged = true;
            return true;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.cacheSettingsControl1 = new Allabex.Core.MonoViews.Controls.CacheSettingsControl();
            this.ksSeparatorLine2 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.btnAccept = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.uceIsOffline = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceIsOffline)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.cacheSettingsControl1);
            this.ksPanel1.Controls.Add(this.ksSeparatorLine2);
            this.ksPanel1.Controls.Add(this.btnAccept);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.uceIsOffline);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(352, 424);
            this.ksPanel1.TabIndex = 0;
            this.ksPanel1.UseAppStyling = false;
            // 
            // cacheSettingsControl1
            // 
            this.cacheSettingsControl1.AutoSize = true;
            this.cacheSettingsControl1.Location = new Point(3, 3);
            this.cacheSettingsControl1.Name = "cacheSettingsControl1";
            this.cacheSettingsControl1.Size = new Size(345, 345);
            this.cacheSettingsControl1.TabIndex = 150;
            // 
            // ksSeparatorLine2
            // 
            this.ksSeparatorLine2.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom
                        | MonoAnchorStyles.Left
                        | MonoAnchorStyles.Right));
            this.ksSeparatorLine2.Location = new Point(10, 376);
            this.ksSeparatorLine2.Name = "ksSeparatorLine2";
            this.ksSeparatorLine2.Orientation = MonoOrientation.Horizontal;
            this.ksSeparatorLine2.Size = new Size(331, 7);
            this.ksSeparatorLine2.TabIndex = 147;
            this.ksSeparatorLine2.TabStop = false;
            // 
            // btnAccept
            // 
            this.btnAccept.AllowDrop = true;
            this.btnAccept.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right));
            this.btnAccept.Location = new Point(267, 388);
            this.btnAccept.Margin = new MonoPadding(4);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new Size(75, 23);
            this.btnAccept.TabIndex = 103;
            this.btnAccept.Text = "Применить";
            this.btnAccept.Click += new EventHandler(this.btnAccept_Click);
            // 
            // btnOK
            // 
            this.btnOK.AllowDrop = true;
            this.btnOK.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right));
            this.btnOK.DialogResult = MonoDialogResult.None;
            this.btnOK.Location = new Point(101, 388);
            this.btnOK.Margin = new MonoPadding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 101;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AllowDrop = true;
            this.btnCancel.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right));
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new Point(184, 388);
            this.btnCancel.Margin = new MonoPadding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 102;
            this.btnCancel.Text = "Отмена";
            // 
            // uceIsOffline
            // 
            this.uceIsOffline.Anchor = (MonoAnchorStyles)((MonoAnchorStyles.Left | MonoAnchorStyles.Bottom));
            this.uceIsOffline.Location = new Point(10, 350);
            this.uceIsOffline.Name = "uceIsOffline";
            this.uceIsOffline.Size = new Size(235, 20);
            this.uceIsOffline.TabIndex = 100;
            this.uceIsOffline.Text = "Работать в автономном режиме";
            this.uceIsOffline.UseAppStyling = false;
            // 
            // FormCacheSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Size = new Size(352, 424);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCacheSettings";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Text = "Настройка кэша";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceIsOffline)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
