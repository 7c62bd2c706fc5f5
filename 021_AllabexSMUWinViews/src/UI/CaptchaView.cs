/*
 * Shows a captcha image built from raw image bytes and returns the text the user types under it.
 * The OK and Cancel buttons close it with their dialog results. Escape also closes the form.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.Core.WinViews.Utils;
using Allabex.SMU.Views.UI;
using Allabex.SMU.WinViews.Extensions;

namespace Allabex.SMU.WinViews.UI
{
    public partial class CaptchaView : FormView, ICaptchaView
    {
        public CaptchaView()
        {
            InitializeComponent();
            this.SetIcon("allabex32");
            this.ScaleForm();
            this.SetPlatformSpecificFont();
        }
        public byte[] CaptchaData
        {
            set
            {
                pictureBox.Image = GetImage(value);
            }
        }
        private static Image GetImage(byte[] data)
        {
            // The stream is left open and not disposed, because a GDI+ image created from a stream
            // needs that stream for as long as the image lives.
            var memoryStream = new MemoryStream(data);
            return Image.FromStream(memoryStream);
        }

        public string CaptchaText
        {
            get { return textBoxText.Text; }
        }

        public string InfoText
        {
            set
            {
                // The info label is hidden for null or empty text and shown for anything else.
                baseLabelInfo.Visible = !string.IsNullOrEmpty(value);
                baseLabelInfo.Text = value;
            }
        }
        private void CaptchaView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
