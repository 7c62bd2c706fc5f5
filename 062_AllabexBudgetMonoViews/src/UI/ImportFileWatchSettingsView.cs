/*
 * Shows and edits the settings of a file-watch import task: a checkbox for importing by a
 * description file and a text field for the file mask. Draw takes a TaskSettingsViewState, records
 * its read-only flag, and binds both controls two-way to the ImportFileWatchSettings it carries.
 * The checkbox's change handler then enables the group box holding the mask field only while the
 * box is checked and the settings are editable, so the mask stays disabled otherwise.
 */
namespace Allabex.Budget.MonoViews.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using Allabex.Budget.DomainObjects;
    using Allabex.Budget.Views;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.UI.Abstract;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.Views.UI;
    using Allabex.Core.Views.ViewStates.TaskScheduler;

    /// <summary>
    /// Представление настроек дополнительных полей приемника из файла
    /// </summary>
    public class ImportFileWatchSettingsView : NestedFormView, IImportFileWatchSettingsView
    {
        #region Components

        /// <summary>Core panel</summary>
        private Core.MonoViews.Controls.KSPanel ksPanel1;

        /// <summary>Chek "Import By Description File"</summary>
        private Core.MonoControls.MonoGtkEditors.MonoCheckEditor uceImportByDescriptionFile;

        /// <summary>Group Box "Name"</summary>
        private Core.MonoControls.Misc.MonoGroupBox ultraGroupBox;

        /// <summary>Label</summary>
        private Core.MonoControls.MonoLabel ultraLabel1;

        /// <summary>Text "File mask"</summary>
        private Core.MonoControls.MonoGtkEditors.MonoTextEditor uteFileMask;

        /// <summary>Required designer variable</summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>Settings are shown read-only</summary>
        private bool readOnlySettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportFileWatchSettingsView" /> class
        /// </summary>
        public ImportFileWatchSettingsView()
        {
            // Builds the controls first; the group box starts disabled, so the mask field is
            // locked until the checkbox handler enables it.
            this.InitializeComponent();
            
            FormUtils.SetPlatformSpecificFont(this);
            // Set after InitializeComponent, this replaces the Font scaling mode the designer code
            // assigns, so the platform font set just above does not rescale the designed pixel
            // layout.
            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Связывает элементы представления с моделью
        /// </summary>
        /// <param name="viewState">Модель отображения</param>
        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            TaskSettingsViewState viewStateTyped = viewState as TaskSettingsViewState;
            if (viewStateTyped == null)
            {
                // Any other state type leaves the view unbound and also skips base.Draw.
                return;
            }
            // Stored before the bindings are added: if pushing the bound Checked value raises
            // CheckedChanged, the handler already sees the correct read-only flag.
            this.readOnlySettings = viewStateTyped.ReadOnlySettings;
            if (viewStateTyped.ReadOnlySettings)
            {
                // Only the checkbox is locked here; the mask field is reachable only through the
                // group box, which the checkbox handler keeps disabled for read-only settings.
                this.uceImportByDescriptionFile.Enabled = false;
            }

            // A direct cast, so settings of any other type throw InvalidCastException here.
            ImportFileWatchSettings settings = (ImportFileWatchSettings)viewStateTyped.Settings;
            // OnPropertyChanged writes each toggle or keystroke back to the settings object at
            // once, not at validation.
            this.uceImportByDescriptionFile.DataBindings.Add("Checked", settings, "ImportByDescriptionFile").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteFileMask.DataBindings.Add("Text", settings, "FileMask").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            base.Draw(viewState);
        }

        /// <summary>
        /// Чекбокс "Принимать по файлу с описанием" изменен
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void uceImportByDescriptionFile_CheckedChanged(object sender, EventArgs e)
        {
            // Example: checked and editable enables the group; checked but read-only, or
            // unchecked, keeps it disabled.
            this.ultraGroupBox.Enabled = this.uceImportByDescriptionFile.Checked && !this.readOnlySettings;
        }

        #region Component Designer generated code

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on an explicit dispose and only when it
            // exists.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Core.MonoControls.MonoAppearance appearance = new Core.MonoControls.MonoAppearance();
            this.ksPanel1 = new Core.MonoViews.Controls.KSPanel();
            this.ultraGroupBox = new Core.MonoControls.Misc.MonoGroupBox();
            this.uteFileMask = new Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.uceImportByDescriptionFile = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox)).BeginInit();
            this.ultraGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteFileMask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceImportByDescriptionFile)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraGroupBox);
            this.ksPanel1.Controls.Add(this.uceImportByDescriptionFile);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(384, 145);
            this.ksPanel1.TabIndex = 0;
            // 
            // ultraGroupBox
            // 
            this.ultraGroupBox.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            appearance.BackColorAlpha = Allabex.Core.MonoControls.MonoAlpha.Transparent;
            this.ultraGroupBox.Appearance = appearance;
            this.ultraGroupBox.Controls.Add(this.uteFileMask);
            this.ultraGroupBox.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox.Enabled = false;
            this.ultraGroupBox.Location = new System.Drawing.Point(11, 43);
            this.ultraGroupBox.Name = "ultraGroupBox";
            this.ultraGroupBox.Size = new System.Drawing.Size(361, 90);
            this.ultraGroupBox.TabIndex = 3;
            // 
            // uteFileMask
            // 
            this.uteFileMask.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteFileMask.Location = new System.Drawing.Point(12, 29);
            this.uteFileMask.Name = "uteFileMask";
            this.uteFileMask.Size = new System.Drawing.Size(343, 21);
            this.uteFileMask.TabIndex = 1;
            this.uteFileMask.Text = "ultraTextEditor1";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(15, 9);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(340, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Маска файла:";
            // 
            // uceImportByDescriptionFile
            // 
            this.uceImportByDescriptionFile.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uceImportByDescriptionFile.Location = new System.Drawing.Point(11, 17);
            this.uceImportByDescriptionFile.Name = "uceImportByDescriptionFile";
            this.uceImportByDescriptionFile.Size = new System.Drawing.Size(361, 20);
            this.uceImportByDescriptionFile.TabIndex = 2;
            this.uceImportByDescriptionFile.Text = "Принимать по файлу с описанием";
            this.uceImportByDescriptionFile.CheckedChanged += new System.EventHandler(this.uceImportByDescriptionFile_CheckedChanged);
            // 
            // ImportFileWatchSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(384, 145);
            this.Controls.Add(this.ksPanel1);
            this.Name = "ImportFileWatchSettingsView";
            this.Text = "ImportFileWatchSettingsView";
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox)).EndInit();
            this.ultraGroupBox.ResumeLayout(false);
            this.ultraGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteFileMask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceImportByDescriptionFile)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
