/*
 * Drives the login window's settings panel through its private fields. It picks a saved
 * configuration profile, fills the connection, cache and update tabs, presses the profile button,
 * and checks what reached the saved profile and the updater's schedule. The helpers read fields up
 * the type hierarchy, type into the editors' inner GTK entries and pump pending GTK events between
 * steps. A GLib timer answers any message dialog, so an error fails the test instead of blocking
 * it. The finally block undoes every global change the test made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Personalization;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 065's login window with its settings shown, driven as a user does it.
    [Collection("start")]
    public class LoginSettingsProfileTests
    {
        private class LoginProbe : ProbeApplication
        {
            public LoginProbe()
            {
                ApplicationContext = new ProbeContext();
            }
        }

        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField with Instance
        /// finds no private field declared on a base class; throws MissingFieldException when no
        /// level has the name.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        // Text typed into an editor's entry, as GTK reports it.
        private static void Type(MonoTextEditor editor, string text)
        {
            // Setting the inner Gtk.Entry lets the editor learn of the text through GTK's changed
            // signal, the path real typing takes.
            Field<Gtk.Entry>(editor, "m_controleditor").Text = text;
        }

        // An error inside a GTK handler shows a modal dialog: noted and closed, so the test cannot hang.
        private static uint Watch(List<string> errors)
        {
            return GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Text + " " + dialog.SecondaryText);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                // Returning true keeps the timer alive for the whole test; the finally block
                // removes it by the id returned here.
                return true;
            });
        }

        private static string[] Layouts()
        {
            return Directory.Exists(Profile<object>.ProfilePath) ? Directory.GetFiles(Profile<object>.ProfilePath) : new string[0];
        }

        private static void Pump()
        {
            // The cap of 200 iterations stops a source that keeps queuing events from spinning
            // forever; RunIteration(false) does not block.
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        // A settings profile picked from the profile list is applied: its server shows (nothing hooked the list's
        // pick to the window's handler). The application server («Подключение», on port 80 as
        // the first commit writes it), the cache web service («Кэширование») and a daily update at 08:30 («Обновление») typed there are
        // saved into the profile and the updater by the profile button.
        [Fact]
        public void LoginSettingsApplyAPickedProfileAndSaveTheTypedOnes()
        {
            Application.Init();
            var errors = new List<string>();
            var watch = Watch(errors);
            var previous = ApplicationContext.Current;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            var profiles = CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager;
            var layouts = Layouts(); // closing the window saves its layout
            var settingsFile = SystemSettings.ConfigurationFile;
            // Settings are saved to a unique temporary file so the profile button cannot overwrite
            // the user's real one; the old path is restored in finally.
            SystemSettings.ConfigurationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".settings.xml");
            try
            {
                ApplicationContext.Current = SmartApplication.Create<LoginProbe>().ApplicationContext;
                // With IsOffline set, the window opens with its settings panel, whose private
                // controls the rest of the test reaches.
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UserName = "ivanov", IsOffline = true };
                profiles.SaveConfigurationProfiles("saved-profile", new PlatformConfigSection { UserName = "ivanov", Server = "srv-a", DataBase = "db-a" });
                var view = new LoginView { AppUpdate = new AppUpdate() };
                view.Show();
                Pump();
                var settings = Field<MonoControl>(view, "loginSettingsControl");
                var profile = Field<MonoComboEditor>(settings, "Profile");
                var pick = typeof(MonoComboEditor).GetMethod("ListWindowItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                // Invokes the combo's private click handler with the saved profile's list item,
                // the same path a mouse pick in the drop-down takes.
                pick.Invoke(profile, new object[] { null, new ListItemClickEventArgs(profile.Items.Cast<MonoValueListItem>().Single(i => i.DisplayText == "saved-profile")) });
                // Read right after the pick, before any edit: the saved profile's server must
                // already show.
                var server = Field<MonoComboEditor>(settings, "cmbServer").Text;
                var tabs = Field<MonoSystemTabControl>(settings, "tcLoginSettings");
                // Tabs are addressed by name, so the steps below do not depend on tab order.
                var names = Enumerable.Range(0, tabs.TabCount).Select(i => tabs.Tabs[i].Name).ToList();
                tabs.SelectedIndex = names.IndexOf("Connection");
                Pump();
                var connection = Field<MonoControl>(settings, "m_connectionSettingsControl");
                Field<MonoCheckEditor>(connection, "UseAppServer").Checked = true;
                Type(Field<MonoTextEditor>(connection, "uteAppServer"), "apps.local");
                tabs.SelectedIndex = names.IndexOf("Cache");
                Pump();
                var cache = Field<MonoControl>(settings, "m_cacheSettingsControl");
                var types = Field<MonoComboEditor>(cache, "cmbCacheStorageType");
                // Uses the enum value as the index, which relies on the combo listing storage
                // types in enum order.
                types.SelectedIndex = (int)CacheStorageType.WebService;
                Type(Field<MonoTextEditor>(cache, "uteCacheServer"), "cache.local");
                Field<MonoNumericUpDown>(cache, "uteCacheServerPort").Value = 12400;
                Pump();
                tabs.SelectedIndex = names.IndexOf("Update");
                Pump();
                var update = Field<MonoControl>(settings, "m_updateSettingsControl");
                Field<MonoCheckEditor>(update, "uceAutoUpdate").Checked = true;
                // Index 2 must select the daily mode, since the assertion below expects a
                // DailySchedule.
                Field<MonoComboEditor>(update, "ucUpdMode").SelectedIndex = 2;
                Type(Field<MonoTextEditor>(update, "udteUpdTime"), "08:30");
                Pump();
                Field<MonoButton>(settings, "btnProfiles").PerformClick(); // saves the settings and the profile
                Pump();
                var schedule = view.AppUpdate.Schedule;
                view.Close();

                // Checked first, so a failure reports the text of any dialog the watcher caught.
                Assert.Empty(errors);
                Assert.Equal("srv-a", server);
                var saved = profiles.Profiles["saved-profile"];
                Assert.Equal(new object[] { "http://apps.local:80/service.asmx", CacheStorageType.WebService, "net.tcp://cache.local:12400/" },
                    new object[] { saved.AppServer, saved.CacheStorageType, saved.CacheServer });
                // 510 minutes is 8 × 60 + 30, the typed 08:30.
                Assert.Equal(TimeSpan.FromMinutes(510), Assert.IsType<DailySchedule>(schedule).Tasks[0].Time);
            }
            finally
            {
                GLib.Source.Remove(watch);
                profiles.RemoveProfile("saved-profile");
                File.Delete(SystemSettings.ConfigurationFile);
                SystemSettings.ConfigurationFile = settingsFile;
                foreach (var file in Layouts().Except(layouts))
                    File.Delete(file);
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
                ApplicationContext.Current = previous;
            }
        }
    }
}
