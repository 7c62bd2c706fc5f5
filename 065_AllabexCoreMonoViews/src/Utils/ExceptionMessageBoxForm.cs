/*
 * Shows an exception in a fixed-size dialog: a headline, the full exception text, and a hidden
 * tree and detail pane that a toggle button reveals. The caller fills the internal error, message
 * and parameters fields before the form loads, because the Load handler reads them once to fill
 * the label, text box and tree. Each toolbar button runs the matching delegate from parameters if
 * one is set. Otherwise some buttons build a plain-text report with GetMessage and mail it, save
 * it or open it in an editor. Errors from these actions appear in a warning box and do not reach
 * the caller.
 */
using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Diagnostics;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using System.ComponentModel;
using Allabex.Core.Utils;
using Allabex.Core.Exceptions;
using Allabex.Core.Utils.WindowsAPI;
using Allabex.Core.MonoControls.SplitContainer;
using MonoWinTree = Allabex.Core.MonoControls.MonoWinTree;
using Allabex.WCF.Common;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>
    /// Представляет форму с отображением информации об исключении
    /// </summary>
    [Obsolete("Используйте ExceptionMessageBoxForm2", true)]
    internal class ExceptionMessageBoxForm : MonoForm
    {
        #region Fields

        /// <summary>
        /// Captured once when the form is constructed, so the report header and the default save
        /// file name both show that moment, not the time of the click.
        /// </summary>
        private System.DateTime dateTime = System.DateTime.Now;
        /// <summary>
        /// Holds the collapsed size only after the first expand; collapsing restores it, so it must
        /// be saved before the size changes.
        /// </summary>
        private System.Drawing.Size formInitSize;
        private bool formExpanded = false;
        /// <summary>
        /// Root node under which Load adds one child per exception; it is added to the tree on each
        /// Load.
        /// </summary>
        private MonoTreeNode topNode = new MonoTreeNode("Все ошибки");
        /// <summary>
        /// These three are read in ExceptionForm_Load and the button handlers, so they must be
        /// assigned before the form is shown; with error left null the form stays empty and every
        /// action button does nothing.
        /// </summary>
        internal System.Exception error = null;
        internal string message = null;
        internal ExceptionMsgBoxParams parameters = null;
        private Allabex.Core.MonoControls.MonoToolTip toolTip;
        private Allabex.Core.MonoControls.MonoPictureBox pbLineL;
        private Allabex.Core.MonoControls.MonoLabel label3;
        private Allabex.Core.MonoControls.MonoLabel lblExeptionMessage;
        private Allabex.Core.MonoControls.MonoPictureBox pbError;
        private Allabex.Core.MonoControls.MonoTextBox txtExeptionMessage;
        private Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer splitContainer;
        private Allabex.Core.MonoControls.MonoWinTree.MonoTree exTree;
        private Allabex.Core.MonoControls.MonoTextBox txtExDetails;
        private Allabex.Core.MonoControls.MonoPanel panelBottom;
        private Allabex.Core.MonoControls.Misc.MonoButton btnOpenToNotepad;
        private Allabex.Core.MonoControls.Misc.MonoButton btnDetails;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSendICQ;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSendByEmail;
        private Allabex.Core.MonoControls.Misc.MonoButton btnCopyToClipboard;
        private Allabex.Core.MonoControls.Misc.MonoButton btnSaveToFile;
        private Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        private IContainer components = null;
        #endregion

        #region Ctor

        /// <summary>
        /// Designer controls must exist before the resource images can be put on the picture boxes
        /// and buttons.
        /// </summary>
        internal ExceptionMessageBoxForm()
            : base()
        {
            InitializeComponent();

            pbError.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("error2X32");
            pbLineL.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("lineL1");
            btnSendByEmail.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("email1");
            btnCopyToClipboard.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("copy1");
            btnSaveToFile.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("save1");
            btnOpenToNotepad.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("edit1");

            btnSendICQ.BackgroundImage = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("icq1");
        }

        #endregion

        #region Methods

        private void ExceptionForm_Load(object sender, System.EventArgs e)
        {
            if (error != null)
            {
                // An explicit message takes priority over the headline taken from the exception
                // itself.
                if (string.IsNullOrEmpty(message))
                {
                    // Only the first non-blank line is used as the headline:
                    // "Timeout\r\n\r\nDetails" splits into "Timeout" and "Details", and the label
                    // shows "Timeout".
                    string[] lines = error.AllExceptions()[0].Message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    // A message made only of line breaks yields no entries, and the label keeps
                    // its empty text.
                    if (lines.Length > 0)
                        lblExeptionMessage.Text = lines[0];
                }
                else
                {
                    lblExeptionMessage.Text = message;
                }

                txtExeptionMessage.Text = error.GetExceptionMessage();

                // Each node shows the exception's full type name and keeps the exception object in
                // Tag, so other code can get back the instance behind a selected node.
                foreach (Exception ex in error.AllExceptions())
                {
                    MonoTreeNode node = new MonoTreeNode(ex.GetType().FullName);
                    node.Tag = ex;
                    topNode.Nodes.Add(node);
                }

                exTree.Nodes.Add(topNode);
            }
        }

        private void btnDetails_Click(object sender, System.EventArgs e)
        {
            // Toggles between the compact layout and an expanded one that shows the tree and
            // detail pane.
            if (formExpanded)
            {
                formExpanded = false;
                this.Size = formInitSize;
                btnDetails.Text = "Подробнее >>";
                splitContainer.Visible = false;
            }
            else
            {
                formExpanded = true;
                formInitSize = this.Size;
                // Height is derived from width: a 574-pixel-wide form becomes 574 / 1.33 = 431.58,
                // truncated to 431 pixels high.
                this.Size = new Size(formInitSize.Width, (int)(formInitSize.Width / 1.33));
                btnDetails.Text = "<< Подробнее";
                // Docking moves panelBottom when the form grows, so the container's height is
                // measured to the panel's new top with a 5-pixel gap; with the panel at Y 400 and
                // the container at Y 163 it gets 232.
                splitContainer.Size = new Size(splitContainer.Size.Width, panelBottom.Location.Y - splitContainer.Location.Y - 5);
                splitContainer.Visible = true;
            }
        }

        private void btnSendByEmail_Click(object sender, EventArgs e)
        {
            // Every action handler first moves focus to the close button.
            btnClose.Focus();
            try
            {
                if (error != null)
                {
                    if (parameters != null)
                    {
                        if (parameters.SendByEmailAction != null)
                        {
                            parameters.SendByEmailAction.Invoke();
                        }
                        else
                        {
                            // Subject falls back from EmailSubject to a text built from
                            // ProductName, or from the application title when no product name is
                            // set.
                            string subject = !parameters.EmailSubject.IsNullOrEmpty() ? parameters.EmailSubject : string.Format("Ошибка в программе '{0}'", !parameters.ProductName.IsNullOrEmpty() ? parameters.ProductName : AppHostInfo.AppTitle);
                            string msg = GetMessage();
                            SafeMAPINativeMethods messenger = new SafeMAPINativeMethods();
                            // When no address is configured a single space is passed as the
                            // recipient.
                            messenger.AddRecipientTo(!parameters.EmailAddress.IsNullOrEmpty() ? parameters.EmailAddress : " ");
                            messenger.SendMailPopup(subject, msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Произошла ошибка при отправке по почте." + Environment.NewLine + ex.GetExceptionMessage();
                MonoControls.MessageBox.Show(msg, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
            }
        }

        private void btnCopyToClipboard_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            try
            {
                if (error != null)
                {
                    if (parameters != null)
                    {
                        // No built-in behaviour exists here; without a CopyToClipboardAction the
                        // click does nothing.
                        if (parameters.CopyToClipboardAction != null)
                        {
                            parameters.CopyToClipboardAction.Invoke();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Произошла ошибка при копировании в буфер." + Environment.NewLine + ex.GetExceptionMessage();
                MonoControls.MessageBox.Show(msg, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
            }
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            try
            {
                if (error != null)
                {
                    if (parameters != null)
                    {
                        if (parameters.SaveToFileAction != null)
                        {
                            parameters.SaveToFileAction.Invoke();
                        }
                        else
                        {
                            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                            {
                                // Default name is the executable's name without extension plus the
                                // form's creation time in yyyyMMdd-HHmm form, with a .txt
                                // extension.
                                saveFileDialog.FileName = string.Format("{0} - (Ошибка {1:yyyyMMdd-HHmm}).txt", Path.GetFileNameWithoutExtension(AppHostInfo.ExecutableFile), dateTime);
                                // Nothing is written if the user cancels the dialog.
                                if (saveFileDialog.ShowDialog() == MonoDialogResult.OK)
                                {
                                    string msg = GetMessage();
                                    File.WriteAllText(saveFileDialog.FileName, msg);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Произошла ошибка при сохранении в файл." + Environment.NewLine + ex.GetExceptionMessage();
                MonoControls.MessageBox.Show(msg, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
            }
        }

        private void btnOpenToNotepad_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            try
            {
                if (error != null)
                {
                    if (parameters != null)
                    {
                        if (parameters.OpenToNotepadAction != null)
                        {
                            parameters.OpenToNotepadAction.Invoke();
                        }
                        else
                        {
                            // An empty EditorPath sends the report to Notepad; otherwise it goes
                            // to the configured editor.
                            if (string.IsNullOrEmpty(parameters.EditorPath))
                                GetMessage().OpenTextToNotepad();
                            else
                                GetMessage().OpenTextToEditor(parameters.EditorPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Произошла ошибка при открытии текста в редакторе." + Environment.NewLine + ex.GetExceptionMessage();
                MonoControls.MessageBox.Show(msg, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
            }
        }

        private void btnSendICQ_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            try
            {
                if (error != null)
                {
                    if (parameters != null)
                    {
                        // Like the copy button, this only runs a supplied delegate; the designer
                        // also hides this button.
                        if (parameters.SendICQAction != null)
                        {
                            parameters.SendICQAction.Invoke();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Произошла ошибка при отправке ICQ сообщения." + Environment.NewLine + ex.GetExceptionMessage();
                MonoControls.MessageBox.Show(msg, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the plain-text report used by mail, save and editor actions; it dereferences
        /// parameters and error, so only call it after the null checks the handlers make.
        /// </summary>
        private string GetMessage()
        {
            // Header is "[dd.MM.yyyy HH:mm] - name version", where the name falls back from
            // ProductName to the application title to the executable's file name without
            // extension, followed by one blank line.
            StringBuilder builder = new StringBuilder(string.Format("[{0:dd.MM.yyyy HH:mm}] - {1} {2}", dateTime, (!parameters.ProductName.IsNullOrEmpty() ? parameters.ProductName : (!AppHostInfo.AppTitle.IsNullOrEmpty() ? AppHostInfo.AppTitle : Path.GetFileNameWithoutExtension(AppHostInfo.ExecutableFile))), (parameters.ProductVersion))).AppendLine().AppendLine();
            if (!string.IsNullOrEmpty(parameters.AdditionalInfo))
            {
                builder.AppendLine(parameters.AdditionalInfo);
            }

            // Environment block: OS version with architecture, runtime version, user domain and
            // name, executable path and its version, then a blank line.
            builder.AppendLine(string.Format("OSVersion : {0} ({1})", Environment.OSVersion, ApplicationContext.Current.OSArchitecture))
                .AppendLine(string.Format("Framework : {0}", Environment.Version))
                .AppendLine(string.Format("Domain    : {0}", Environment.UserDomainName))
                .AppendLine(string.Format("UserName  : {0}", Environment.UserName))
                .AppendLine(string.Format("Process   : {0}", AppHostInfo.ExecutableFile))
                .AppendLine(string.Format("Version   : {0}", AppHostInfo.ExeVersion))
                .AppendLine();

            // The custom message, when present, goes before the exception dump with an extra blank
            // line.
            if (!message.IsNullOrEmpty())
            {
                builder.AppendLine();
                builder.AppendLine(message);
            }

            builder.AppendLine();
            // Exception.ToString gives the type, message and stack trace, including inner
            // exceptions, so the report carries the full detail.
            builder.AppendLine(error.ToString());

            return builder.ToString();
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components such as the tooltip are disposed when called from Dispose();
            // the finalizer path skips them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new Allabex.Core.MonoControls.MonoToolTip(this.components);
            this.btnSendByEmail = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnCopyToClipboard = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnSaveToFile = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOpenToNotepad = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnSendICQ = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.label3 = new Allabex.Core.MonoControls.MonoLabel();
            this.lblExeptionMessage = new Allabex.Core.MonoControls.MonoLabel();
            this.txtExeptionMessage = new Allabex.Core.MonoControls.MonoTextBox();
            this.splitContainer = new Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer();
            this.exTree = new Allabex.Core.MonoControls.MonoWinTree.MonoTree();
            this.txtExDetails = new Allabex.Core.MonoControls.MonoTextBox();
            this.pbLineL = new Allabex.Core.MonoControls.MonoPictureBox();
            this.pbError = new Allabex.Core.MonoControls.MonoPictureBox();
            this.panelBottom = new Allabex.Core.MonoControls.MonoPanel();
            this.btnDetails = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLineL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSendByEmail
            // 
            this.btnSendByEmail.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.btnSendByEmail.Location = new System.Drawing.Point(12, 15);
            this.btnSendByEmail.Name = "btnSendByEmail";
            this.btnSendByEmail.Size = new System.Drawing.Size(24, 23);
            this.btnSendByEmail.TabIndex = 1;
            this.toolTip.SetToolTip(this.btnSendByEmail, "Отправить по e-mail");
            this.btnSendByEmail.Click += new System.EventHandler(this.btnSendByEmail_Click);
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.btnCopyToClipboard.Location = new System.Drawing.Point(42, 15);
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(24, 23);
            this.btnCopyToClipboard.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnCopyToClipboard, "Копировать в буфер обмена");
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.btnSaveToFile.Location = new System.Drawing.Point(72, 15);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(24, 23);
            this.btnSaveToFile.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnSaveToFile, "Сохранить в файл");
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // btnOpenToNotepad
            // 
            this.btnOpenToNotepad.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.btnOpenToNotepad.Location = new System.Drawing.Point(102, 15);
            this.btnOpenToNotepad.Name = "btnOpenToNotepad";
            this.btnOpenToNotepad.Size = new System.Drawing.Size(24, 23);
            this.btnOpenToNotepad.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnOpenToNotepad, "Открыть в блокноте");
            this.btnOpenToNotepad.Click += new System.EventHandler(this.btnOpenToNotepad_Click);
            // 
            // btnSendICQ
            // 
            this.btnSendICQ.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.btnSendICQ.Location = new System.Drawing.Point(132, 15);
            this.btnSendICQ.Name = "btnSendICQ";
            this.btnSendICQ.Size = new System.Drawing.Size(24, 23);
            this.btnSendICQ.TabIndex = 5;
            this.toolTip.SetToolTip(this.btnSendICQ, "Отправить по ICQ");
            this.btnSendICQ.Visible = false;
            this.btnSendICQ.Click += new System.EventHandler(this.btnSendICQ_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(47, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(189, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "Дополнительная информация:";
            // 
            // lblExeptionMessage
            // 
            this.lblExeptionMessage.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.lblExeptionMessage.Location = new System.Drawing.Point(50, 13);
            this.lblExeptionMessage.Name = "lblExeptionMessage";
            this.lblExeptionMessage.Size = new System.Drawing.Size(512, 32);
            this.lblExeptionMessage.TabIndex = 20;
            // 
            // txtExeptionMessage
            // 
            this.txtExeptionMessage.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.txtExeptionMessage.BackColor = System.Drawing.Color.White;
            this.txtExeptionMessage.Location = new System.Drawing.Point(80, 63);
            this.txtExeptionMessage.Name = "txtExeptionMessage";
            this.txtExeptionMessage.Size = new System.Drawing.Size(482, 85);
            this.txtExeptionMessage.TabIndex = 1;
            this.txtExeptionMessage.TabStop = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 163);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.exTree);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.txtExDetails);
            this.splitContainer.Size = new System.Drawing.Size(550, 0);
            this.splitContainer.TabIndex = 29;
            this.splitContainer.Visible = false;
            // 
            // exTree
            // 
            this.exTree.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.exTree.HotTracking = true;
            this.exTree.Location = new System.Drawing.Point(0, 0);
            this.exTree.Name = "exTree";
            this.exTree.Size = new System.Drawing.Size(190, 0);
            this.exTree.TabIndex = 15;
            this.exTree.TabStop = false;
            // 
            // txtExDetails
            // 
            this.txtExDetails.BackColor = System.Drawing.Color.White;
            this.txtExDetails.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.txtExDetails.Location = new System.Drawing.Point(0, 0);
            this.txtExDetails.Name = "txtExDetails";
            this.txtExDetails.Size = new System.Drawing.Size(356, 0);
            this.txtExDetails.TabIndex = 28;
            this.txtExDetails.TabStop = false;
            // 
            // pbLineL
            // 
            this.pbLineL.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Zoom;
            this.pbLineL.Location = new System.Drawing.Point(50, 63);
            this.pbLineL.Name = "pbLineL";
            this.pbLineL.Size = new System.Drawing.Size(24, 24);
            this.pbLineL.TabIndex = 22;
            this.pbLineL.TabStop = false;
            // 
            // pbError
            // 
            this.pbError.BackgroundImageLayout = Allabex.Core.MonoControls.MonoImageLayout.Center;
            this.pbError.Location = new System.Drawing.Point(12, 12);
            this.pbError.Name = "pbError";
            this.pbError.Size = new System.Drawing.Size(32, 32);
            this.pbError.TabIndex = 17;
            this.pbError.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.btnOpenToNotepad);
            this.panelBottom.Controls.Add(this.btnDetails);
            this.panelBottom.Controls.Add(this.btnSendICQ);
            this.panelBottom.Controls.Add(this.btnSendByEmail);
            this.panelBottom.Controls.Add(this.btnCopyToClipboard);
            this.panelBottom.Controls.Add(this.btnSaveToFile);
            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 158);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(574, 50);
            this.panelBottom.TabIndex = 30;
            // 
            // btnDetails
            // 
            this.btnDetails.Location = new System.Drawing.Point(391, 15);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(90, 23);
            this.btnDetails.TabIndex = 6;
            this.btnDetails.Text = "Подробнее >>";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(487, 15);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Закрыть";
            // 
            // ExceptionMessageBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.pbLineL);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblExeptionMessage);
            this.Controls.Add(this.pbError);
            this.Controls.Add(this.txtExeptionMessage);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionMessageBoxForm";
            this.ShowInTaskbar = false;
            this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
            this.Text = "Ошибка !";
            this.Load += new System.EventHandler(this.ExceptionForm_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLineL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
