/*
 * Draws five views directly, without presenters, and checks what each shows or hands back. Text
 * typed on the server job page lands in its settings object, and a read-only messaging page locks
 * its editors. Starting a trace rewrites the trace file path and raises TraceStart, and the
 * certificate connect view raises a reloading event with a new identifier. The About window fills
 * its labels from the current connection, reached through a probe context placed both on the
 * SmartApplication singleton and in ApplicationContext.Current. Private controls are read with the
 * reflection helper Field.
 */
using System;
using System.IO;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.SqlAdmin.Enumerators;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.DbClient;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class SettingsViewsTests
    {
        // Not started: closing its main window asks no open windows.
        private class AboutApplication : Allabex.Budget.Mono2.Addin.TestViewApplication
        {
            /// <summary>
            /// The empty body keeps the base handler from running when finally in the About test
            /// closes the form.
            /// </summary>
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        private static T Field<T>(object view, string name)
        {
            // Only private fields declared on the view's own runtime type are found.
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        // A server job's settings page writes what the user types straight into the job's connection.
        [Fact]
        public void ServerJobSettingsEditsTheConnection()
        {
            Application.Init();
            // The settings carry their own ConnectionSettings, the object the server editor is
            // expected to write into.
            var settings = new ServerJobSettings { ConnectionSettings = new ConnectionSettings() };
            using (var view = new ServerJobSettingsView())
            {
                view.Draw(new TaskSettingsViewState { Settings = settings });
                Field<MonoTextEditor>(view, "uteServer").Text = "db1";
                Field<MonoTextEditor>(view, "utePassword").Text = "secret";

                Assert.Equal("db1", settings.ConnectionSettings.Server);
                // Read through DecryptedPassword, so the test covers the full trip from the editor
                // to the stored password and back.
                Assert.Equal("secret", settings.DecryptedPassword);
                // The view exposes the very settings object it was drawn with.
                Assert.Same(settings, view.ServerJobSettings);
            }
        }

        // Remote messaging settings shown read-only lock the editors, yet show the job's connection.
        [Fact]
        public void RemoteMessagingSettingsShowReadOnly()
        {
            Application.Init();
            var settings = new RemoteMessagingSettings { ConnectionSettings = new ConnectionSettings { DataBase = "budget" } };
            using (var view = new RemoteMessagingSettingsView())
            {
                // The same state both supplies the settings and asks for read-only display.
                view.Draw(new TaskSettingsViewState { Settings = settings, ReadOnlySettings = true });

                Assert.True(Field<MonoTextEditor>(view, "uteDB").ReadOnly);
                Assert.Equal("budget", Field<MonoTextEditor>(view, "uteDB").Text);
            }
        }

        // Starting a trace after choosing a server folder keeps the file's name in the new folder and
        // hands the settings on the screen to the presenter.
        [Fact]
        public void SqlTraceStartsInTheChosenFolder()
        {
            Application.Init();
            // TracingFile starts as a bare name; after the folder is chosen it should become
            // Path.Combine("/var/trace", "a.trc").
            var outcome = new SqlTraceFileOutcome { EventSet = SqlTraceEventSet.Extended, Logins = "sa", MinDuration = 5, TracingFile = "a.trc", TracingTime = TimeSpan.FromMinutes(90) };
            using (var view = new SqlTraceFileView())
            {
                // The data source's server, "srv", is expected at the end of the window title.
                view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome, DataSource = new DataSource(new ConnectionSettings { Server = "srv" }) };
                // Counts TraceStart raises; exactly one is expected from one click.
                var started = 0;
                view.TraceStart += (sender, e) => started++;
                view.Draw(null);
                // Stands in for the server folder picker by setting the folder before Start is
                // pressed.
                view.SetDbPath("/var/trace");
                Field<MonoButton>(view, "btnStart").PerformClick();

                Assert.Equal(1, started);
                Assert.Equal(Path.Combine("/var/trace", "a.trc"), outcome.TracingFile);
                // Event set and tracing time are checked to show the start hands on what was on
                // screen rather than resetting it.
                Assert.Equal(SqlTraceEventSet.Extended, outcome.EventSet);
                Assert.Equal(TimeSpan.FromMinutes(90), outcome.TracingTime);
                Assert.EndsWith("srv", view.Text);
            }
        }

        // A failed connection to the web server asks for its account and reloads by a new identifier
        // that keeps the server, the port and the site the application server runs in.
        [Fact]
        public void CertificateConnectReloadsWithTheAccount()
        {
            Application.Init();
            using (var view = new AdministrationCertificateConnectView())
            {
                // The outcome supplies the current site and the identifier supplies host and port;
                // the reload has to combine them.
                view.OutcomeInfo = new BaseViewableOutcomeInfo
                {
                    Outcome = new AdministrationCertificateOutcome { CurrentSite = "Default Web Site" },
                    OutcomeIdentifier = new AdministrationCertificateIdentifier { Host = "web1", Port = 8080 }
                };
                Allabex.Core.Views.Events.ReloadingViewEventArgs reload = null;
                // Another event-args type leaves reload null, and the test then fails when reading
                // its identifier.
                view.ViewOutcomeEvent += (sender, e) => reload = e as Allabex.Core.Views.Events.ReloadingViewEventArgs;
                view.RefreshOutcome("web1", "app", "App", 8080, null, "admin", "pw");

                var identifier = Assert.IsType<AdministrationCertificateIdentifier>(reload.OutcomeIdentifier);
                // Compared as one tuple so a mismatch shows all five values; Port.Value throws if
                // the new identifier lost the port.
                Assert.Equal(("web1", 8080, "Default Web Site", "admin", true), (identifier.Host, identifier.Port.Value, identifier.CurrentSite, identifier.IISUserName, identifier.GetSites));
            }
        }

        // "About" without a connected complex: the application's name, the database and its user,
        // and no version link when the version history file is missing.
        [Fact]
        public void AboutShowsTheDatabaseAndItsUser()
        {
            Application.Init();
            var form = new Allabex.Core.MonoViews.Forms.MainForm();
            // Creates the application singleton and ties a main form to it; finally closes that
            // form.
            Allabex.Core.DomainControllers.SmartApplication.Create<AboutApplication>().InitMainForm(form);
            var previous = ApplicationContext.Current;
            // StartupPath points at the temp folder, where the history file the view looks for is
            // not expected to be.
            var context = new ProbeContext { ConnectionSettings = new ConnectionSettings { Server = "srv", DataBase = "budget", UserName = "ivanov" }, StartupPath = Path.GetTempPath() };
            // Set by reflection on the singleton so that the application and the global context
            // are the same probe object.
            typeof(Allabex.Core.DomainControllers.SmartApplication).GetProperty("ApplicationContext").SetValue(Allabex.Core.DomainControllers.SmartApplication.Instance, context);
            ApplicationContext.Current = context;
            try
            {
                using (var view = new AboutView())
                {
                    view.Draw(null);

                    Assert.Equal("Сервер: srv", Field<MonoLabel>(view, "labelServer").Text);
                    // The database label joins the database and its user with " - ".
                    Assert.Equal("База данных: budget - ivanov", Field<MonoLabel>(view, "labelDB").Text);
                    // A link area of length 0 means no part of the label is a link.
                    Assert.Equal(0, Field<MonoLinkLabel>(view, "linkLabelHistory").LinkArea.Length);
                }
            }
            finally
            {
                // Only the global context is put back; the singleton keeps the probe context.
                ApplicationContext.Current = previous;
                form.Close();
            }
        }
    }
}
