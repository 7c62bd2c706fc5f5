using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 064's modal form driven through a view that uses it.
    public class ModalDialogResultsTests
    {
        private static IEnumerable<MonoButton> Buttons(Gtk.Widget widget)
        {
            var button = widget.Data["MonoControl"] as MonoButton;
            if (button != null)
                yield return button;
            if (widget is Gtk.Container container)
                foreach (var found in container.Children.SelectMany(Buttons))
                    yield return found;
        }

        // The web server asks for its account: the account accepted with OK reloads the view with it (064's
        // ShowDialog returned the OK button's own result, None, not the OK its Click handler gave the form). The
        // rights choice the object access view keeps answers OK the second time too (064 reused the dialog it
        // had destroyed after the first: nothing showed and ShowDialog never returned).
        [Fact]
        public void ModalDialogsAnswerTheirCallers()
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
                var clicks = 0;
                // an error inside a GTK handler shows a modal dialog: noted and closed, so the test cannot hang
                var watch = GLib.Timeout.Add(200, () =>
                {
                    foreach (var box in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                    {
                        errors.Add(box.Text);
                        box.Respond(Gtk.ResponseType.Ok);
                    }
                    var dialog = Gtk.Window.ListToplevels().FirstOrDefault(w => w.Visible && (w.Title == "Подключение к IIS" || w.Title == "Выбор значения"));
                    if (dialog != null)
                    {
                        clicks++;
                        Buttons(dialog).First(b => b.Text == "OK" || b.Text == "ОК").PerformClick();
                    }
                    return true;
                });
                var rights = new Allabex.Core.MonoViews.Forms.FormAccessObj_Selection();
                var answers = new List<MonoDialogResult>();
                try
                {
                    view.ErrorConnect(new AdministrationCertificateOutcome { HtmlResult = new HtmlResult { Result = 2 } });
                    answers.Add(rights.ShowDialog());
                    answers.Add(rights.ShowDialog());
                }
                finally
                {
                    GLib.Source.Remove(watch);
                    rights.Close();
                }

                Assert.Empty(errors);
                Assert.Equal(3, clicks);
                Assert.Equal(new[] { MonoDialogResult.OK, MonoDialogResult.OK }, answers.ToArray());
                var identifier = Assert.IsType<AdministrationCertificateIdentifier>(reload?.OutcomeIdentifier);
                Assert.Equal(("admin", "pw"), (identifier.IISUserName, identifier.IISUserPassword));
            }
        }
    }
}
