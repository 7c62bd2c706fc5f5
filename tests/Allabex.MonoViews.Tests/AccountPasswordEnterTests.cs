using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 064's modal form that closes itself from its own code.
    public class AccountPasswordEnterTests
    {
        private static IEnumerable<T> All<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            if (widget is T found)
                yield return found;
            if (widget is Gtk.Container container)
                foreach (var child in container.Children.SelectMany(All<T>))
                    yield return child;
        }

        // The web server asks for its account: Enter in the password field accepts it and reloads the view with it
        // (064's text editor gave KeyPress the char 0 for Enter, not '\r'; its ShowDialog returned None when the form
        // set its DialogResult and closed itself, not through a button).
        [Fact]
        public void EnterInThePasswordAcceptsTheAccount()
        {
            Application.Init();
            using (var view = new AdministrationCertificateConnectView())
            {
                view.OutcomeInfo = new BaseViewableOutcomeInfo
                {
                    Outcome = new AdministrationCertificateOutcome { CurrentSite = "Default Web Site" },
                    OutcomeIdentifier = new AdministrationCertificateIdentifier { Host = "web1", Port = 8080, IISUserName = "admin", IISUserPassword = "pw" }
                };
                Allabex.Core.Views.Events.ReloadingViewEventArgs reload = null;
                view.ViewOutcomeEvent += (sender, e) => reload = e as Allabex.Core.Views.Events.ReloadingViewEventArgs;
                var errors = new List<string>();
                var ticks = 0;
                // an error box is noted and closed, and the dialog is closed after a while, so the test cannot hang
                var watch = GLib.Timeout.Add(200, () =>
                {
                    foreach (var box in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                    {
                        errors.Add(box.Text);
                        box.Respond(Gtk.ResponseType.Ok);
                    }
                    var dialog = Gtk.Window.ListToplevels().OfType<Gtk.Dialog>().FirstOrDefault(w => w.Visible && w.Title == "Подключение к IIS");
                    if (dialog != null && ++ticks > 5)
                        dialog.Respond(Gtk.ResponseType.DeleteEvent);
                    else if (dialog != null && ticks == 1)
                        // pressed from its own source: a modal box inside the key handler does not block this watch
                        GLib.Idle.Add(() =>
                        {
                            var password = All<Gtk.Entry>(dialog).First(e => !e.Visibility && e.IsRealized);
                            password.GrabFocus();
                            var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                            Marshal.WriteIntPtr(ev.Handle, 8, password.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                            Marshal.WriteInt32(ev.Handle, 28, (int)Gdk.Key.Return); // GdkEventKey.keyval
                            password.ProcessEvent(ev);
                            return false;
                        });
                    return true;
                });
                try
                {
                    view.ErrorConnect(new AdministrationCertificateOutcome { HtmlResult = new HtmlResult { Result = 2 } });
                }
                finally
                {
                    GLib.Source.Remove(watch);
                }

                Assert.Empty(errors);
                Assert.Equal(1, ticks);
                var identifier = Assert.IsType<AdministrationCertificateIdentifier>(reload?.OutcomeIdentifier);
                Assert.Equal(("admin", "pw"), (identifier.IISUserName, identifier.IISUserPassword));
            }
        }
    }
}
