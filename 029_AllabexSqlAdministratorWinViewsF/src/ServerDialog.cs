using System;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// The layout and work of the server dialogs written without a designer: rows of a caption and an
    /// editor, OK and Cancel; OK runs the dialog's server operation in the background with the window
    /// locked, then closes it with OK, or shows the error and leaves it open.
    /// </summary>
    public class ServerDialog : Form
    {
        private readonly TableLayoutPanel m_layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8), AutoScroll = true };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(4) };
        private IBackgroundHandler m_handler;
        private string[] m_skipControls;

        protected readonly Button OkButton = new Button { Text = "OK", Width = 90 };
        protected readonly Button CloseButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };

        public ServerDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(520, 300);
            m_layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            m_buttons.Controls.Add(CloseButton);
            m_buttons.Controls.Add(OkButton);
            Controls.Add(m_layout);
            Controls.Add(m_buttons);
            AcceptButton = OkButton;
            CancelButton = CloseButton;
            OkButton.Click += (s, e) => OnOk();
        }

        /// <summary>
        /// Adds a row of a caption and an editor.
        /// </summary>
        protected T AddRow<T>(string caption, T editor) where T : Control
        {
            var row = m_layout.RowCount++;
            m_layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (caption != null)
                m_layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 7, 3, 3) }, 0, row);
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            m_layout.Controls.Add(editor, caption == null ? 0 : 1, row);
            if (caption == null)
                m_layout.SetColumnSpan(editor, 2);
            return editor;
        }

        /// <summary>
        /// Adds a control filling the rest of the window.
        /// </summary>
        protected T AddFill<T>(T control) where T : Control
        {
            var row = m_layout.RowCount++;
            m_layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            control.Dock = DockStyle.Fill;
            m_layout.Controls.Add(control, 0, row);
            m_layout.SetColumnSpan(control, 2);
            return control;
        }

        /// <summary>
        /// A text box with a "..." button choosing a folder or file on the server.
        /// </summary>
        protected TextBox AddServerPath(string caption, FormServerFolder.Mode mode, string filter)
        {
            var panel = new Panel { Height = 24 };
            var text = new TextBox { Dock = DockStyle.Fill };
            var browse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            browse.Click += (s, e) =>
            {
                using (var dialog = new FormServerFolder(mode))
                {
                    if (filter != null)
                        dialog.SetFilter(filter);
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        text.Text = dialog.FilePath;
                }
            };
            panel.Controls.Add(text);
            panel.Controls.Add(browse);
            AddRow(caption, panel);
            return text;
        }

        /// <summary>
        /// Checks what was entered; a message makes OK do nothing but show it.
        /// </summary>
        protected virtual string Validate()
        {
            return null;
        }

        /// <summary>
        /// The server operation of the dialog, run in the background.
        /// </summary>
        protected virtual object Execute()
        {
            return null;
        }

        /// <summary>
        /// The operation has ended: true closes the dialog with OK.
        /// </summary>
        protected virtual bool Completed(object result)
        {
            return true;
        }

        /// <summary>
        /// What the window tells while the operation runs.
        /// </summary>
        protected virtual string WaitMessage
        {
            get { return "Пожалуйста подождите, идет выполнение операции..."; }
        }

        /// <summary>
        /// Runs an operation of the dialog in the background with the window locked.
        /// </summary>
        protected void RunInBackground(Func<object> operation, Action<object> completed)
        {
            m_handler = MTManager.GetBGHandler(BGHandlerTypes.BGForm, this, 1,
                new BackgroundHelper((IBackgroundHandler h, out object r, object[] a) => { r = operation(); return true; }),
                (s, state) =>
                {
                    Utils.SetChildsEnabled(this, true, m_skipControls);
                    if (state == CompleteState.Success)
                        completed(m_handler.Result);
                },
                (s, error) =>
                {
                    Utils.SetChildsEnabled(this, true, m_skipControls);
                    var message = error is UserMessageException ? ((UserMessageException)error).UserMessage : error.Message;
                    Loggers.Main.Error(Text, error);
                    ChooseBox.Show(message, "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Stop);
                });
            if (m_handler == null)
                return;
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_handler.ExecuteOperation(WaitMessage);
        }

        private void OnOk()
        {
            var message = Validate();
            if (message != null)
            {
                ChooseBox.Show(message, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }
            RunInBackground(Execute, result =>
            {
                if (!Completed(result))
                    return;
                DialogResult = DialogResult.OK;
                Close();
            });
        }
    }
}
