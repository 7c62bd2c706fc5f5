/*
 * Drives two WinForms views without user input. The captcha view is given a blank 60x20 PNG and a
 * typed answer, and both must come back through the view's interface and its picture box. The
 * desktop alert view shows an alert that closes itself after a delay of 1, and the test pumps the
 * message loop with Application.DoEvents until the Closed callback fires or 30 seconds pass. The
 * assembly attribute makes every test in this assembly run one at a time.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Allabex.SMU.Views.UI;
using Allabex.SMU.WinViews.UI;
using Xunit;

// The forms of all tests share Mono's one WinForms message loop: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.SMU.WinViews.Tests
{
    public class CaptchaAndDesktopAlertTests
    {
        [Fact]
        public void CaptchaViewShowsPictureAndReadsText()
        {
            // A real PNG encoded from an empty bitmap, so the picture box's image size can be
            // compared with 60x20.
            byte[] png;
            using (var bitmap = new Bitmap(60, 20))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            using (var form = new CaptchaView())
            {
                ICaptchaView view = form;
                view.CaptchaData = png;
                view.InfoText = "Try again";
                ((TextBox)form.Controls.Find("textBoxText", true)[0]).Text = "x7kq";
                Assert.Equal("x7kq", view.CaptchaText);
                Assert.Equal(new Size(60, 20), ((PictureBox)form.Controls.Find("pictureBox", true)[0]).Image.Size);
            }
        }

        // An alert that closes by itself calls back with its data; alerts closed with the view do not.
        [Fact]
        public void DesktopAlertCallsBackWhenItClosesByItself()
        {
            DesktopAlertData closed = null;
            // The callback stores the data object it is handed, so the test can check which alert
            // reported its closing.
            var data = new DesktopAlertData { Caption = "Mail", Text = "New letter", AutoClose = true, AutoCloseDelay = 1, Closed = d => closed = d };
            using (var view = new DesktopAlertView())
            {
                view.ShowDesktopAlert(data);
                Assert.Equal("allabex32", data.Icon);
                var watch = Stopwatch.StartNew();
                // Messages are pumped on this thread so the alert's own closing can happen, with a
                // stopwatch bounding the wait.
                while (closed == null && watch.ElapsedMilliseconds < 30000)
                    Application.DoEvents();
                Assert.Same(data, closed);

                closed = null;
                view.ShowDesktopAlert(data);
                // Closing the view while the second alert is open must not raise the callback, so
                // closed stays null after one more pump.
                view.CloseView();
                Application.DoEvents();
                Assert.Null(closed);
            }
        }
    }
}
