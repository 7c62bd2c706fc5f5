/*
 * Shows a borderless prompt for extra filter text and closes itself with a dialog result: OK from
 * the OK button or Enter, Cancel from the Cancel button or Escape, and None when the form loses
 * focus. Before closing with OK, it checks the box. If the user toggled it and it is now checked,
 * it turns off UseAdditionalDictionaryFilter in the shared settings and saves them at once. The
 * caller reads the typed text through GetFilterText after the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Controls;
using Misc = Allabex.Core.MonoControls.Misc;

namespace Allabex.Meta.MonoViews.UI {
    public class SearchView : MonoForm {

        /// <summary>
        /// Set by any toggle of the check box. Checking and then unchecking leaves it true while
        /// CheckedValue is false, so no setting is written.
        /// </summary>
        bool m_checkChanged;

        KSPanel ksPanel1;
        MonoLabel ultraLabel1;
        Misc.MonoButton ubCancel;
        Misc.MonoButton ubOK;
        MonoCheckEditor ultraCheckEditor1;
        MonoTextEditor ultraTextEditor1;
        MonoToolTipManager ultraToolTipManager1;

        private System.ComponentModel.IContainer components = null;

        public SearchView()
            : base() {
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            FormUtils.SetPlatformSpecificFont(this);
            // Clicking away from the form dismisses it with None, a result distinct from an
            // explicit Cancel.
            this.Deactivate += (o, args) => {
                this.DialogResult = MonoDialogResult.None;
                this.Close();        
            };
            this.ultraCheckEditor1.CheckStateChanged += (o, args) => {
                this.m_checkChanged = true;
            };
            this.ubOK.Click += (o, args) => {
                // Both conditions are needed: the box must have been toggled during this showing
                // and must be checked now.
                if (m_checkChanged && Convert.ToBoolean(this.ultraCheckEditor1.CheckedValue)) {
                    CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAdditionalDictionaryFilter = false;
                    CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ForceSaveConfiguration();
                }
                this.DialogResult = MonoDialogResult.OK;
                this.Close();
            };
            this.ubCancel.Click += (o, args) => {
                this.DialogResult = MonoDialogResult.Cancel;
                this.Close();
            };
            // Enter in the text box repeats the OK button's logic and Escape (character 27)
            // repeats Cancel's; other keys are left alone.
            this.ultraTextEditor1.KeyPress += (o, args) => {
                if (args.KeyChar == '\r') {
                    if (m_checkChanged && Convert.ToBoolean(this.ultraCheckEditor1.CheckedValue)) {
                        CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAdditionalDictionaryFilter = false;
                        CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ForceSaveConfiguration();
                    }
                    this.DialogResult = MonoDialogResult.OK;
                    this.Close();
                } else if (args.KeyChar == 27) {
                    this.DialogResult = MonoDialogResult.Cancel;
                    this.Close();
                }
            };
        }

        /// Предоставляет информацию, введённую пользователем в диалоге.
        public string GetFilterText() {
            string filter = this.ultraTextEditor1.Text;
            return filter;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            components = new System.ComponentModel.Container();
            ksPanel1 = new KSPanel();
            ultraLabel1 = new MonoLabel();
            ubCancel = new Misc.MonoButton();
            ubOK = new Misc.MonoButton();
            ultraCheckEditor1 = new MonoCheckEditor();
            ultraTextEditor1 = new MonoTextEditor();
            ultraToolTipManager1 = new MonoToolTipManager();
            ((MonoContainerControl)ksPanel1).AutoScroll = false;
            ((MonoPanel)ksPanel1).BorderStyle = MonoBorderStyle.FixedSingle;
            ((MonoControl)ksPanel1).Controls.Add((MonoControl)ultraLabel1);
            ((MonoControl)ksPanel1).Controls.Add((MonoControl)ubCancel);
            ((MonoControl)ksPanel1).Controls.Add((MonoControl)ubOK);
            ((MonoControl)ksPanel1).Controls.Add((MonoControl)ultraCheckEditor1);
            ((MonoControl)ksPanel1).Controls.Add((MonoControl)ultraTextEditor1);
            ((MonoControl)ksPanel1).Dock = MonoDockStyle.Fill;
            ((MonoControl)ksPanel1).Location = new Point(0, 0);
            ((MonoControl)ksPanel1).Name = "ksPanel1";
            ((MonoControl)ksPanel1).Size = new Size(328, 111);
            ((MonoControl)ksPanel1).TabIndex = 0;
            ((MonoControl)ultraLabel1).AutoSize = true;
            ((MonoControl)ultraLabel1).Location = new Point(8, 9);
            ((MonoControl)ultraLabel1).Name = "ultraLabel1";
            ((MonoControl)ultraLabel1).Size = new Size(161, 14);
            ((MonoControl)ultraLabel1).TabIndex = 9;
            ((MonoControl)ultraLabel1).Text = "Дополнительная фильтрация";
            ubCancel.DialogResult = MonoDialogResult.Cancel;
            ((MonoControl)ubCancel).Location = new Point(245, 56);
            ((MonoControl)ubCancel).Name = "ubCancel";
            ((MonoControl)ubCancel).Size = new Size(75, 23);
            ((MonoControl)ubCancel).TabIndex = 8;
            ((MonoControl)ubCancel).Text = "Отмена";
            ubOK.DialogResult = MonoDialogResult.OK;
            ((MonoControl)ubOK).Location = new Point(160, 56);
            ((MonoControl)ubOK).Name = "ubOK";
            ((MonoControl)ubOK).Size = new Size(75, 23);
            ((MonoControl)ubOK).TabIndex = 7;
            ((MonoControl)ubOK).Text = "ОК";
            ((MonoControl)ultraCheckEditor1).AutoSize = true;
            ((MonoControl)ultraCheckEditor1).Location = new Point(8, 85);
            ((MonoControl)ultraCheckEditor1).Name = "ultraCheckEditor1";
            ((MonoControl)ultraCheckEditor1).Size = new Size(185, 17);
            ((MonoControl)ultraCheckEditor1).TabIndex = 6;
            ((MonoControl)ultraCheckEditor1).Text = "Более не показывать это окно";
            ((MonoControl)ultraTextEditor1).Location = new Point(8, 29);
            ((MonoControl)ultraTextEditor1).Name = "ultraTextEditor1";
            ((MonoControl)ultraTextEditor1).Size = new Size(312, 21);
            ((MonoControl)ultraTextEditor1).TabIndex = 5;
            ultraToolTipManager1.ContainingControl = (MonoControl)this;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Size = new Size(328, 111);
            base.Controls.Add(ksPanel1);
            base.FormBorderStyle = MonoFormBorderStyle.None;
            base.MinimizeBox = false;
            base.Name = "SearchView";
            this.Text = "Дополнительная фильтрация";
        }
        #endregion
    }
}
