/*
 * Shows a modal dialog for entering text and returns the result through the static Query, QueryML
 * and InputValue methods. The constructor builds a label, a text editor and OK and Cancel buttons
 * inside one panel. It sizes the editor by single-line or multiline mode and places the buttons
 * right-aligned below it. OnLoad widens the form when the label text does not fit. Each query
 * method returns true only when the dialog closes with OK, and only then writes the edited text
 * back through its ref argument. InputValue calls Query repeatedly, parsing a decimal or
 * hexadecimal integer and checking its range, until the input is valid or the user cancels.
 */
using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.Utils
{
    public class InputBox : MonoForm
    {
        private readonly MonoButton m_btnCancel;
        private readonly MonoButton m_btnOK;
        private readonly MonoLabel m_label;
        private readonly MonoTextEditor m_textValue;
        private bool m_allowEmpty;
        private bool m_multiline;

        /// <summary>
        /// The value argument must not be null, because Replace is called on it. allowEmpty decides
        /// whether OK can be pressed with blank text.
        /// </summary>
        InputBox(string caption, string text, string value, bool multiline, bool allowEmpty)
        {
            m_multiline = multiline;
            m_label = new MonoLabel();
            m_textValue = new MonoTextEditor();
            m_btnOK = new MonoButton();
            m_btnCancel = new MonoButton();
            var ksPanel = new Controls.KSPanel();
            SuspendLayout();
            //
            // m_label
            //
            m_label.AutoSize = true;
            m_label.Location = new Point(9, 13);
            m_label.Name = "m_label";
            m_label.Size = new Size(31, 13);
            m_label.TabIndex = 1;
            m_label.Text = text;
            //
            // m_textValue
            //
            int textWidth = !multiline? 260: 400;
            int textHeight = !multiline? 20: 120;
            m_textValue.Location = new Point(10, 31);
            m_textValue.Name = "m_textValue";
            m_textValue.Size = new Size(textWidth, textHeight);
            m_textValue.Multiline = multiline;
            m_textValue.TabIndex = 2;
            m_textValue.WordWrap = false;
            // Line breaks are normalized in two steps: first CRLF becomes LF, then every LF
            // becomes CRLF. Mixed text such as "a\r\nb\nc" becomes "a\r\nb\r\nc" without doubling
            // any \r.
            m_textValue.Text = value.Replace("\r\n","\n").Replace("\n","\r\n");
            m_textValue.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right | MonoAnchorStyles.Bottom;
            m_textValue.KeyUp += TextValueKeyUp;
            m_textValue.GotFocus += TextValueGotFocus;
            

            //
            // Check valid input
            //
            m_allowEmpty = allowEmpty;
            // When empty input is not allowed, OK starts disabled for a null or empty value, and
            // the TextChanged handler keeps its state current.
            if (!m_allowEmpty)
            {
                m_btnOK.Enabled = !string.IsNullOrEmpty(value);
                m_textValue.TextChanged += textValue_TextChanged;
            }

            //
            // m_btnOK
            //
            int left, left1;
            // The layout is derived from the editor's right edge. For a single-line editor the
            // right edge is 10 + 260 = 270, so the form is 280 wide, Cancel starts at 195 and OK
            // at 116, both 10 pixels below the editor's bottom at 51.
            int clientWidth = m_textValue.Right + 10;
            left = m_textValue.Right - 75;
            left1 = left - 79;

            this.m_btnOK.DialogResult = MonoDialogResult.OK;
            this.m_btnOK.Location = new Point(left1, m_textValue.Bottom + 10);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new Size(75, 23);
            this.m_btnOK.TabIndex = 4;
            this.m_btnOK.Text = "ОК";
            this.m_btnOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            //
            // m_btnCancel
            //
            this.m_btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.m_btnCancel.Location = new Point(left, m_textValue.Bottom + 10);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new Size(75, 23);
            this.m_btnCancel.TabIndex = 5;
            this.m_btnCancel.Text = "Отмена";
            this.m_btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;

            //
            // InputBox
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            // Only the single-line box gets an AcceptButton, so Enter does not confirm the
            // multiline dialog.
            if (!multiline)
            {
                this.AcceptButton = this.m_btnOK;    
            }
            
            this.CancelButton = this.m_btnCancel;
            // The height ends 10 pixels below the buttons. In single-line mode that is 61 + 23 +
            // 10 = 94.
            this.Size = new Size(clientWidth, m_btnOK.Bottom + 10);
            ksPanel.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right | MonoAnchorStyles.Bottom;
            ksPanel.Location = new Point(0, 0);
            ksPanel.Name = "ksPanel";
            // The panel fills the form and is anchored on all four sides, so the controls' own
            // anchors follow any resize.
            ksPanel.Size = Size;
            ksPanel.TabIndex = 0;
            ksPanel.Controls.Add(m_btnCancel);
            ksPanel.Controls.Add(m_btnOK);
            ksPanel.Controls.Add(m_textValue);
            ksPanel.Controls.Add(m_label);

            this.Controls.Add(ksPanel);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = MonoFormStartPosition.CenterParent;
            this.Text = caption;
            FormUtils.SetPlatformSpecificFont(this);

            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SizeF size;
            // The measured label width is scaled to 96 DPI before comparing. At 120 DPI a 300
            // pixel measurement becomes 240, and 240 + 15 = 255 fits a 280 wide form, so the size
            // is kept.
            using (Graphics graphics = m_label.CreateGraphics())
            {
                size = graphics.MeasureString(m_label.Text, m_label.Font);
                size.Width *= 96f / graphics.DpiX;
            }
            if (Convert.ToInt32(size.Width) + 15 > Width)
            {
                Size = new Size(Convert.ToInt32(size.Width) + 15, Height);
            }
        }

        private void TextValueGotFocus(object sender, EventArgs e)
        {
            if (m_multiline)
            {
            }
        }

        private void TextValueKeyUp(object sender, MonoKeyEventArgs e)
        {
            if (e.Control && e.KeyCode == MonoKeys.A)
            {
            }
        }

        void textValue_TextChanged(object sender, EventArgs e)
        {
            // Unlike the constructor's initial check, this test trims the text, so text made only
            // of spaces cannot be confirmed.
            m_btnOK.Enabled = m_allowEmpty || !string.IsNullOrEmpty(m_textValue.Text.Trim());
        }

        /// <summary>
        /// Query always shows the single-line box with empty input allowed. Without an owner the
        /// dialog centers on the screen instead of on a parent.
        /// </summary>
        public static bool Query(MonoForm owner, string caption,
            string text, ref string sVal)
        {
            using (InputBox inputBox = new InputBox(caption, text, sVal, false, true))
            {
                if (owner == null)
                {
                    inputBox.StartPosition = MonoFormStartPosition.CenterScreen;
                }
                if (inputBox.ShowDialog(owner) != MonoDialogResult.OK)
                {
                    return false;
                }
                // The text is read while the dialog is still inside the using block, before it is
                // disposed.
                sVal = inputBox.m_textValue.Text;
            }
            return true;
        }

        public static bool Query(string caption,
            string text, ref string sVal)
        {
            return Query(null, caption, text, ref sVal);
        }

        public static bool Query(string caption,
            string text, ref string sVal, out bool pushButtonOK)
        {
            // The out flag always equals the return value.
            pushButtonOK = Query(null, caption, text, ref sVal);
            return pushButtonOK;
        }

        /// <summary>
        /// Unlike Query, a null owner does not switch the start position to the screen center.
        /// </summary>
        public static bool QueryML(MonoForm owner, string caption,
            string text, ref string sVal, bool allowEmpty)
        {
            using (InputBox inputBox = new InputBox(caption, text, sVal, true, allowEmpty))
            {
                if (inputBox.ShowDialog(owner) != MonoDialogResult.OK)
                {
                    return false;
                }
                sVal = inputBox.m_textValue.Text;
            }
            return true;
        }

        public static bool QueryML(MonoForm owner, string caption,
            string text, ref string sVal)
        {
            // allowEmpty defaults to true, so a blank multiline answer can be confirmed.
            return QueryML(owner, caption, text, ref sVal, true);
        }

        public static bool QueryML(string caption,
            string text, ref string sVal)
        {
            return QueryML(null, caption, text, ref sVal);
        }

        public static bool InputValue(MonoForm owner, string caption, 
            string text, string prefix, string format, ref int value, int min, int max)
        {
            int tmp = value;
            // The first prompt shows the prefix followed by the value in the given format. Because
            // s is passed by ref, each retry shows the user's last input again.
            string s = prefix + value.ToString(format);
            while (true)
            {
                bool isValid = true;
                if (!Query(owner, caption, text, ref s))
                    return false;
                try
                {
                    string s1 = s.Trim();
                    // A leading "#" or "0x" selects base 16, and anything else is parsed as base
                    // 10. "#1F", "0x1F" and "31" all give 31. An uppercase "0X" is not recognized
                    // and is parsed as decimal.
                    if (s1.Length > 0 && s1[0] == '#')
                    {
                        s1 = s1.Remove(0, 1);
                        tmp = Convert.ToInt32(s1, 16);
                    }
                    else if (s1.Length > 1 && s1[1] == 'x' && s1[0] == '0')
                    {
                        s1 = s1.Remove(0, 2);
                        tmp = Convert.ToInt32(s1, 16);
                    }
                    else
                    {
                        tmp = Convert.ToInt32(s1, 10);
                    }
                }
                catch 
                {
                    MessageBox.Show("Требуется ввести число!", "Внимание", 
                        MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
                    isValid = false;
                }

                // Both bounds are inclusive. The ref value is changed only when parsing and range
                // check both pass.
                if (tmp < min || tmp > max)
                {
                    MessageBox.Show(string.Format("Требуется число в диапазоне {0}...{1}", min, max), "Внимание",
                        MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
                    isValid = false;
                }
                if (isValid)
                {
                    value = tmp;
                    return true;
                }
            }
        }

        public static bool InputValue(string caption, 
            string text, string prefix, string format, ref int value, int min, int max)
        {
            return InputValue(null, caption, text, prefix, format, ref value, min, max);
        }
    }
}
