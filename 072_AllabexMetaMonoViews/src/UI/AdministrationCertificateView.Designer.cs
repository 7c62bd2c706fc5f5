using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.MonoViews.KSControls;

namespace Allabex.Meta.MonoViews.UI
{
    public partial class AdministrationCertificateView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            Toolbar toolbar1 = new Toolbar("utmCertificate");
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this.utmCertificate = new ToolbarsManager(this.components);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this.ksPanel1 = new KSPanel();
            this.ksTextBox21 = new KSTextBox2();
            this.label2 = new MonoLabel();
            this.ksComboEditor21 = new KSComboEditor2();
            this.ksGrid21 = new KSGrid2();
            this.label1 = new MonoLabel();
            // 
            // _FormDocumentReportVariant_Toolbars_Dock_Area_Top
            // 
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.Name = "_FormDocumentReportVariant_Toolbars_Dock_Area_Top";
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(529, 23);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmCertificate;
            // 
            // utmCertificate
            // 
            this.utmCertificate.Toolbars.AddRange(new Toolbar[] { toolbar1 });
            // 
            // _FormDocumentReportVariant_Toolbars_Dock_Area_Bottom
            // 
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 355);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.Name = "_FormDocumentReportVariant_Toolbars_Dock_Area_Bottom";
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(529, 0);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmCertificate;
            // 
            // _FormDocumentReportVariant_Toolbars_Dock_Area_Left
            // 
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.Name = "_FormDocumentReportVariant_Toolbars_Dock_Area_Left";
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 332);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmCertificate;
            // 
            // _FormDocumentReportVariant_Toolbars_Dock_Area_Right
            // 
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(529, 23);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.Name = "_FormDocumentReportVariant_Toolbars_Dock_Area_Right";
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 332);
            this._FormDocumentReportVariant_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmCertificate;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksTextBox21);
            this.ksPanel1.Controls.Add(this.label2);
            this.ksPanel1.Controls.Add(this.ksComboEditor21);
            this.ksPanel1.Controls.Add(this.ksGrid21);
            this.ksPanel1.Controls.Add(this.label1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 23);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(529, 332);
            this.ksPanel1.TabIndex = 8;
            // 
            // ksTextBox21
            // 
            this.ksTextBox21.AllowEmpty = false;
            this.ksTextBox21.AltVisible = false;
            this.ksTextBox21.BackColor = System.Drawing.Color.Transparent;
            this.ksTextBox21.BackColor = System.Drawing.Color.Transparent;
            this.ksTextBox21.DictionaryEnabled = false;
            this.ksTextBox21.DictionaryName = null;
            this.ksTextBox21.DisableChangeBackColor = false;
            this.ksTextBox21.KSControls = null;
            this.ksTextBox21.LabelControl = null;
            this.ksTextBox21.Location = new System.Drawing.Point(78, 13);
            this.ksTextBox21.Name = "ksTextBox21";
            this.ksTextBox21.OutcomeInfo = null;
            this.ksTextBox21.ProfileKey = null;
            this.ksTextBox21.Schema = null;
            this.ksTextBox21.Size = new System.Drawing.Size(337, 21);
            this.ksTextBox21.TabIndex = 8;
            this.ksTextBox21.Text = "localhost";
            this.ksTextBox21.VisibleFields = null;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Сайты:";
            // 
            // ksComboEditor21
            // 
            this.ksComboEditor21.AllowEmpty = false;
            this.ksComboEditor21.AltVisible = false;
            this.ksComboEditor21.BindingPropertyName = null;
            this.ksComboEditor21.DictionaryEnabled = false;
            this.ksComboEditor21.KSControls = null;
            this.ksComboEditor21.LabelControl = null;
            this.ksComboEditor21.Location = new System.Drawing.Point(78, 39);
            this.ksComboEditor21.Name = "ksComboEditor21";
            this.ksComboEditor21.OutcomeInfo = null;
            this.ksComboEditor21.ProfileEnabled = false;
            this.ksComboEditor21.ProfileKey = null;
            this.ksComboEditor21.Schema = null;
            this.ksComboEditor21.Size = new System.Drawing.Size(337, 21);
            this.ksComboEditor21.TabIndex = 6;
            // 
            // ksGrid21
            // 
            this.ksGrid21.AddRowPluginName = null;
            this.ksGrid21.AllowEmpty = false;
            this.ksGrid21.AltVisible = false;
            this.ksGrid21.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ksGrid21.BindingPropertyName = null;
            this.ksGrid21.DictionaryEnabled = false;
            this.ksGrid21.EnableAddRow = true;
            this.ksGrid21.EnabledGroup = false;
            this.ksGrid21.KSControls = null;
            this.ksGrid21.LabelControl = null;
            this.ksGrid21.Location = new System.Drawing.Point(0, 70);
            this.ksGrid21.Name = "ksGrid21";
            this.ksGrid21.OutcomeInfo = null;
            this.ksGrid21.ProfileKey = null;
            this.ksGrid21.Schema = null;
            this.ksGrid21.Size = new System.Drawing.Size(529, 262);
            this.ksGrid21.TabIndex = 3;
            this.ksGrid21.Load += new System.EventHandler(this.ksGrid21_Load);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Сервер:";
            // 
            // AdministrationCertificateView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Caption = "Администрирование сертификатов";
            this.Size = new System.Drawing.Size(529, 355);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._FormDocumentReportVariant_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDocumentReportVariant_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDocumentReportVariant_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormDocumentReportVariant_Toolbars_Dock_Area_Top);
            this.Name = "AdministrationCertificateView";
            this.Text = "Администрирование сертификатов";
            this.Load += new System.EventHandler(this.AdministrationCertificateView_Load);
        }

        #endregion

        private ToolbarsManager utmCertificate;
        private KSPanel ksPanel1;
        private ToolbarsDockArea _FormDocumentReportVariant_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormDocumentReportVariant_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormDocumentReportVariant_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _FormDocumentReportVariant_Toolbars_Dock_Area_Top;
        private MonoLabel label1;
        private KSGrid2 ksGrid21;
        private MonoLabel label2;
        private KSComboEditor2 ksComboEditor21;
        private KSTextBox2 ksTextBox21;
    }
}
