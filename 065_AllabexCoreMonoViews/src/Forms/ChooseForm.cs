/*
 * Shows a fixed-size dialog: a white top area with a picture box beside a message panel, and a
 * button panel underneath, all laid out in InitializeComponent. The Message and Buttons strings
 * are kept only so the key handler can use them. Escape closes the form, and Ctrl+C copies the
 * title, message and buttons text to the clipboard.
 */
using Allabex.Core.MonoControls;
using System.ComponentModel;
using System.Text;

namespace Allabex.Core.MonoViews.Forms
{
    public class ChooseForm : MonoForm
    {
        private MonoPanel panelButton;
        private MonoPictureBox img;
        private MonoPanel panelMess;
        private string buttons;
        public MonoPanel panel3;
        private string message = string.Empty;
        private IContainer components = null;

        public ChooseForm()
        {
            this.InitializeComponent();
            this.Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex");
            this.KeyPress += new MonoKeyPressEventHandler(this.ChooseForm_KeyPress);
        }

        public MonoPanel Panelbutton
        {
            get
            {
                return this.panelButton;
            }
            set
            {
                this.panelButton = value;
            }
        }

        public MonoPictureBox Img
        {
            get
            {
                return this.img;
            }
            set
            {
                this.img = value;
            }
        }

        public MonoPanel Panelmess
        {
            get
            {
                return this.panelMess;
            }
            set
            {
                this.panelMess = value;
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        public string Buttons
        {
            get
            {
                return this.buttons;
            }
            set
            {
                this.buttons = value;
            }
        }

        /// <summary>
        /// KeyChar 27 is Escape and 3 is what Ctrl+C produces; any other character returns without
        /// effect.
        /// </summary>
        private void ChooseForm_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            if ((int)e.KeyChar == 27)
                this.Close();
            if ((int)e.KeyChar != 3)
                return;
            StringBuilder stringBuilder = new StringBuilder(this.Text);
            // The copied text is the window title, a dashed line, Message, another dashed line,
            // then Buttons, each on its own line.
            stringBuilder.AppendFormat("\r\n----------\r\n{0}\r\n----------\r\n{1}", (object)this.Message, (object)this.Buttons);
            Clipboard.Clear();
            Clipboard.SetText(stringBuilder.ToString());
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image sits at x=10 with 10-pixel side margins, so the message panel starts at
        /// 10+46+10=66 and fills the remaining 228 of the 294-pixel width; the button panel starts
        /// at y=72, right under the 72-high top panel, giving the 115-pixel form height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Panelbutton = new MonoPanel();
            this.Panelmess = new MonoPanel();
            this.panel3 = new MonoPanel();
            this.Img = new MonoPictureBox();
            this.Panelbutton.SuspendLayout();
            this.Panelmess.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)this.Img).BeginInit();
            this.SuspendLayout();
            this.Panelbutton.AutoSize = true;
            this.Panelbutton.Location = new System.Drawing.Point(0, 72);
            this.Panelbutton.Margin = new MonoPadding(0);
            this.Panelbutton.Name = "panel4";
            this.Panelbutton.Size = new System.Drawing.Size(294, 43);
            this.Panelbutton.TabIndex = 6;
            this.Panelmess.AutoSize = true;
            this.Panelmess.BackColor = System.Drawing.Color.White;
            this.Panelmess.Location = new System.Drawing.Point(66, 0);
            this.Panelmess.Margin = new MonoPadding(0);
            this.Panelmess.Name = "panel1";
            this.Panelmess.Size = new System.Drawing.Size(228, 72);
            this.Panelmess.TabIndex = 8;
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add((MonoControl)this.Panelmess);
            this.panel3.Controls.Add((MonoControl)this.Img);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(294, 72);
            this.panel3.TabIndex = 9;
            this.Img.BackColor = System.Drawing.Color.Transparent;
            this.Img.Location = new System.Drawing.Point(10, 0);
            this.Img.Margin = new MonoPadding(10, 0, 10, 0);
            this.Img.Name = "img";
            this.Img.Size = new System.Drawing.Size(46, 50);
            this.Img.TabIndex = 3;
            this.Img.TabStop = false;
            this.StartPosition = MonoFormStartPosition.CenterScreen;
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = true;
            this.Size = new System.Drawing.Size(294, 115);
            this.Controls.Add((MonoControl)this.panel3);
            this.Controls.Add((MonoControl)this.Panelbutton);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.Margin = new MonoPadding(4);
            this.MinimumSize = new System.Drawing.Size(300, 115);
            this.Name = "ChooseForm";
            this.Panelbutton.ResumeLayout(false);
            this.Panelmess.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((ISupportInitialize)this.Img).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
