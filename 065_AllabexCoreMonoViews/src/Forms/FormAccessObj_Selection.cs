/*
 * Builds a dialog with one check editor per access option, drawn as a radio button, inside a group
 * box, plus OK and Cancel buttons. After construction, a caller passes the options to SetOptions.
 * The caller then shows the form and reads AcsPermissions, where each editor keeps its option in
 * Tag and its choice in Checked.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormAccessObj_Selection : BaseForm
    {
        private KSPanel ksPanel1;
        private MonoGroupBox ugbBoxes;
        private MonoButton btnOk;
        private MonoButton btnCancel;
        private MonoLabel label1;
        /// <summary>
        /// Filled only by SetOptions; AcsPermissions returns this same list.
        /// </summary>
        private readonly List<MonoCheckEditor> m_ucEditors = new List<MonoCheckEditor>();
        private System.ComponentModel.IContainer components = null;
        public FormAccessObj_Selection()
        {
            Initialize();
            InitializeComponent();
        }
        public List<MonoCheckEditor> AcsPermissions { get { return m_ucEditors; } }
        public MonoLabel Label1 { get { return label1; } }
        /// <summary> Установка опций </summary>
        public void SetOptions(AccessOptions options)
        {
            int i = 0;
            foreach (var item in options.Items)
            {
                var uce = new MonoCheckEditor();
                uce.ButtonStyle = Allabex.Core.MonoControls.MonoUIElementButtonStyle.ThemeRadioButton;
                uce.Name = "ultraCheckEditor" + (i + 1);
                uce.Size = new System.Drawing.Size(258, 20);
                // Rows are 20 pixels apart and placed by m_ucEditors.Count, so a later call stacks
                // new editors below the existing ones; the third editor overall lands at y = 20 +
                // 2 * 20 = 60.
                uce.Location = new System.Drawing.Point(6, 20 + m_ucEditors.Count * uce.Size.Height);
                uce.TabIndex = i;
                uce.Text = item.Name;
                uce.BackColor = System.Drawing.Color.Transparent;
                // Tag links each editor back to its option for whoever reads AcsPermissions.
                uce.Tag = item;
                // Every option starts selected.
                uce.Checked = true;
                m_ucEditors.Add(uce);
                ugbBoxes.Controls.Add(uce);
                i++;
            }
        }
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            DialogResult = MonoDialogResult.OK;
        }
        protected override void Dispose(bool disposing)
        { if (disposing && (components != null)) components.Dispose(); base.Dispose(disposing); }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ksPanel1 = new KSPanel();
            ugbBoxes = new MonoGroupBox();
            btnOk = new MonoButton();
            btnCancel = new MonoButton();
            label1 = new MonoLabel();
            ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ugbBoxes).BeginInit();
            SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = true;
            ksPanel1.Controls.Add(ugbBoxes);
            ksPanel1.Controls.Add(btnOk);
            ksPanel1.Controls.Add(btnCancel);
            ksPanel1.Controls.Add(label1);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new System.Drawing.Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new System.Drawing.Size(467, 254);
            ksPanel1.TabIndex = 0;
            // 
            // ugbBoxes
            // 
            ugbBoxes.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ugbBoxes.Location = new System.Drawing.Point(7, 31);
            ugbBoxes.Name = "ugbBoxes";
            ugbBoxes.Size = new System.Drawing.Size(453, 183);
            ugbBoxes.TabIndex = 20;
            ugbBoxes.Text = "Права доступа";
            // 
            // btnOk
            // 
            btnOk.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnOk.DialogResult = MonoDialogResult.OK;
            btnOk.Location = new System.Drawing.Point(304, 221);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 18;
            btnOk.Text = "ОК";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnCancel.DialogResult = MonoDialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(385, 221);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 19;
            btnCancel.Text = "Отмена";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(8, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(181, 13);
            label1.TabIndex = 17;
            label1.Text = "Назначить доступ на все объекты";
            // 
            // FormAccessObj_Selection
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Size = new System.Drawing.Size(467, 254);
            Controls.Add(ksPanel1);
            MaximizeBox = false;
            MinimumSize = new System.Drawing.Size(400, 250);
            Name = "FormAccessObj_Selection";
            Text = "Выбор значения";
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ugbBoxes).EndInit();
            ResumeLayout(false);
        }
    }
}
