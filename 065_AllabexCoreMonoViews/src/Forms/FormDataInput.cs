/*
 * Shows a small modal prompt for one name. OK or Enter accept only after checks pass: the trimmed
 * text must be non-empty, and the optional Validator must return true. Cancel or Escape close with
 * a Cancel result. For example, input "   " trims to "", so ItemEmptyMessage is shown and the
 * dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormDataInput : MonoForm
    {
        public string NodeName
        {
            // Trimmed on read, so surrounding spaces never reach the caller or the Validator.
            get { return uteNodeName.Text.Trim(); }
            set { uteNodeName.Text = value; }
        }

        public string ItemEmptyMessage { get; set; }

        /// <summary>
        /// When null, any non-empty name is accepted.
        /// </summary>
        public ValidatorDelegate Validator { get; set; }

        private MonoTextEditor uteNodeName;
        private MonoButton ubOK;
        private MonoButton ubCancel;
        private IContainer components = null;

        public FormDataInput()
        {
            InitializeComponent();
            ItemEmptyMessage = "Введите имя нового каталога";
        }

        private void ubCancel_Click(object sender, EventArgs e)
        {
            CloseInputDialog();
        }

        private void CloseInputDialog()
        {
            DialogResult = MonoDialogResult.Cancel;
            Close();
        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            CheckInputAndClose();
        }

        private void CheckInputAndClose()
        {
            if (string.IsNullOrEmpty(NodeName))
            {
                ChooseBox.Show(ItemEmptyMessage, "Сообщение",
                               ChooseBoxButtons.OK, ChooseIcons.DialogError);
                return;
            }

            // A false result just returns and leaves the dialog open; no message is shown here.
            if (Validator != null && !Validator(NodeName))
                return;

            DialogResult = MonoDialogResult.OK;
            Close();
        }

        public delegate bool ValidatorDelegate(string newName);

        private void FormDataInput_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            // Character code 27 is Escape.
            if (e.KeyChar == 27)
            {
                CloseInputDialog();
            }

            if (e.KeyChar == '\r')
            {
                CheckInputAndClose();
            }
        }

        #region Windows.Forms Generated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ubOK has DialogResult None, so clicking it does not close the form by itself; closing
        /// goes through CheckInputAndClose.
        /// </summary>
        private void InitializeComponent()
        {
            uteNodeName = new MonoTextEditor();
            ubOK = new MonoButton();
            ubCancel = new MonoButton();
            ((ISupportInitialize)(uteNodeName)).BeginInit();
            base.SuspendLayout();
            // 
            // uteNodeName
            // 
            uteNodeName.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteNodeName.Location = new Point(9, 27);
            uteNodeName.Name = "uteNodeName";
            uteNodeName.Size = new Size(295, 21);
            uteNodeName.TabIndex = 0;
            // 
            // ubOK
            // 
            ubOK.Anchor = MonoAnchorStyles.Right;
            ubOK.DialogResult = MonoDialogResult.None;
            ubOK.Location = new Point(148, 76);
            ubOK.Name = "ubOK";
            ubOK.Size = new Size(75, 23);
            ubOK.TabIndex = 1;
            ubOK.Text = "OK";
            ubOK.Click += new EventHandler(ubOK_Click);
            // 
            // ubCancel
            // 
            ubCancel.Anchor = MonoAnchorStyles.Right;
            ubCancel.DialogResult = MonoDialogResult.Cancel;
            ubCancel.Location = new Point(229, 76);
            ubCancel.Name = "ubCancel";
            ubCancel.Size = new Size(75, 23);
            ubCancel.TabIndex = 2;
            ubCancel.Text = "Отмена";
            ubCancel.Click += new EventHandler(ubCancel_Click);
            // 
            // FormDataInput
            // 
            AcceptButton = ubOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = ubCancel;
            Size = new Size(316, 111);
            Controls.Add(ubCancel);
            Controls.Add(ubOK);
            Controls.Add(uteNodeName);
            FormBorderStyle = MonoFormBorderStyle.FixedToolWindow;
            MinimumSize = new Size(6, 104);
            Name = "FormDataInput";
            StartPosition = MonoFormStartPosition.CenterParent;
            Text = "Введите имя каталога";
            KeyPress += new MonoKeyPressEventHandler(FormDataInput_KeyPress);
            ((ISupportInitialize)(uteNodeName)).EndInit();
            base.ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
