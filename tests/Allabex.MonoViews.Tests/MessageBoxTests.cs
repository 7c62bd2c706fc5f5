/*
 * Drives the application's modal message boxes and dialogs. Each test schedules GLib timers before
 * a blocking call, and the timers find the dialog among the visible GTK top-level windows and
 * press its buttons. Buttons and Collect walk a widget tree and map each GTK widget back to its
 * MonoButton through the widget's "MonoControl" data slot. Each test installs ChooseBoxMono and
 * resets ChooseBox to null in finally, so later tests start without it.
 */
using System.Linq;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    [Collection("start")]
    public class MessageBoxTests
    {
        /// <summary>
        /// Distinct drops a MonoButton that is reached through more than one GTK widget.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<MonoButton> Buttons(Gtk.Widget widget)
        {
            var found = new System.Collections.Generic.List<MonoButton>();
            Collect(widget, found);
            return found.Distinct();
        }

        private static void Collect(Gtk.Widget widget, System.Collections.Generic.List<MonoButton> found)
        {
            // The MonoControl wrapper is stored in the widget's data table; a widget with no
            // wrapper, or with a wrapper of another type, gives null.
            var button = widget.Data["MonoControl"] as MonoButton;
            if (button != null)
                found.Add(button);
            // Only containers have children to recurse into; leaf widgets end the walk.
            var container = widget as Gtk.Container;
            if (container != null)
                foreach (var child in container.Children)
                    Collect(child, found);
        }

        // The application's message boxes (ChooseBoxMono, as MonoApplication installs it): the
        // buttons named by the caller, answered with the number of the button pressed.
        [Fact]
        public void MessageBoxAnswersWithThePressedButton()
        {
            Application.Init();
            // The created application is not kept; only the call itself is needed here.
            SmartApplication.Create<ProbeApplication>();
            ChooseBox.InitChooseBox(new ChooseBoxMono());
            string[] captions = null;
            try
            {
                // The timer fires while ChooseBox.Show is blocked in its modal loop, which is the
                // only chance to act on the box.
                GLib.Timeout.Add(300, () =>
                {
                    // The box is a dialog window of its own, with its buttons among its widgets.
                    var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Внимание");
                    var buttons = Buttons(window).ToList();
                    captions = buttons.Select(b => b.Text).ToArray();
                    // Pressing the button is what makes Show return its answer.
                    buttons.Single(b => b.Text == "Автономно").PerformClick();
                    return false;
                });

                // The semicolon-separated captions become the buttons; "Автономно" is second in
                // the list, and the expected answer is 2.
                var answer = ChooseBox.Show("Включен автономный режим.", "Внимание", ChooseIcons.Question, "Подключиться;Автономно;Отмена", 2);

                Assert.Equal(2, answer);
                // The captions are compared sorted, so the order of the buttons among the widgets
                // doesn't matter.
                Assert.Equal(new[] { "Автономно", "Отмена", "Подключиться" }, captions.OrderBy(c => c));
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }
        }

        // A dialog whose accept button is refused by its handler with a message box (as the login window
        // does on a wrong password) stays open once the box is dismissed; it ends with the cancel button.
        [Fact]
        public void RefusedAcceptButtonLeavesTheDialogOpen()
        {
            Application.Init();
            SmartApplication.Create<ProbeApplication>();
            ChooseBox.InitChooseBox(new ChooseBoxMono());
            var form = new MonoForm();
            var ok = new MonoButton { Text = "OK" };
            // Only cancel carries a dialog result; OK has none, so nothing but its Click handler
            // reacts to it.
            var cancel = new MonoButton { Text = "Отмена", DialogResult = MonoDialogResult.Cancel };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            ok.Click += (sender, e) => ChooseBox.ShowError("Ошибка подключения", "Ошибка");
            var dismissed = false;
            try
            {
                // Pressing OK runs the handler, which shows an error box and blocks in its modal
                // loop.
                GLib.Timeout.Add(300, () =>
                {
                    ok.PerformClick();
                    return false;
                });
                // Returns true to retry every 300 ms until the error box is visible, then
                // dismisses it.
                GLib.Timeout.Add(300, () =>
                {
                    var box = Gtk.Window.ListToplevels().SingleOrDefault(w => w.Visible && w.Title == "Ошибка");
                    if (box == null)
                        return true;
                    // The error box is expected to have exactly one button; Single fails
                    // otherwise.
                    Buttons(box).Single().PerformClick();
                    dismissed = true;
                    return false;
                });
                // After a second the cancel button is pressed. A Cancel result from ShowDialog
                // shows that the dialog was still open after the refused OK.
                GLib.Timeout.Add(1000, () =>
                {
                    cancel.PerformClick();
                    return false;
                });

                Assert.Equal(MonoDialogResult.Cancel, form.ShowDialog());
                Assert.True(dismissed);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }
        }
    }
}
