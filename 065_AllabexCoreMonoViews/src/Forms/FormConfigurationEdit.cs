/*
 * Edits the application settings in a property grid bound to a copy of the current configuration
 * section, so the live section stays unchanged until OK. The constructor creates a section of the
 * same runtime type and copies the settings array into it. The OK handler copies the array back
 * into the live section, forces a save of the configuration, and raises the configuration-changed
 * notification. Cancel only closes the dialog through its DialogResult.
 */
using System;
using System.ComponentModel;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Forms
{
    /// <summary>
    /// Dialog of the application's settings (main menu "Options"): the settings are edited in a
    /// property grid on a copy of the configuration section; OK puts the copy's values into the
    /// section and saves the settings file, Cancel leaves them as they were.
    /// </summary>
    public class FormConfigurationEdit : BaseForm
    {
        private IContainer components = null;
        private KSPanel ksPanel1;
        private MonoPropertyGrid propertyGrid;
        private MonoButton btnOK;
        private MonoButton btnCancel;
        private PlatformConfigSection m_section;

        public FormConfigurationEdit()
        {
            InitializeComponent();
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // Creating the copy from the live section's runtime type keeps a derived section's
            // settings in the grid. It needs a public parameterless constructor.
            m_section = (PlatformConfigSection)Activator.CreateInstance(config.GetType());
            m_section.SetSettingsArray(config.GetSettingsArray());
            propertyGrid.SelectedObject = m_section;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The copy's values go back as one array, so edits made in the grid reach the live
            // section only here.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.SetSettingsArray(m_section.GetSettingsArray());
            CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ForceSaveConfiguration();
            PlatformConfigurationManager.OnConfigurationChanged(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.propertyGrid = new MonoPropertyGrid();
            this.btnOK = new MonoButton();
            this.btnCancel = new MonoButton();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.propertyGrid);
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(500, 450);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = (((MonoAnchorStyles.Top | MonoAnchorStyles.Bottom) | MonoAnchorStyles.Left) | MonoAnchorStyles.Right);
            this.propertyGrid.Location = new System.Drawing.Point(8, 8);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(484, 398);
            this.propertyGrid.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnOK.DialogResult = MonoDialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(336, 415);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "ОК";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(417, 415);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            // 
            // FormConfigurationEdit
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(500, 450);
            this.Controls.Add(this.ksPanel1);
            this.Name = "FormConfigurationEdit";
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = "Параметры";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
