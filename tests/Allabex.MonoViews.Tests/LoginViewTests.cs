/*
 * Opens the real login window under GTK in three situations and inspects its private controls by
 * reflection. The situations are a start with no saved users, an offline start with the settings
 * panel, and an offline OK with a wrong password. The last runs through ShowLogin while a GLib
 * timer plays the user. Each test swaps the current application context and, where needed, the
 * configuration, settings file and local users file, then restores them in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.Utils;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Personalization;
using Allabex.Core.MonoViews.UI;
using Application = Gtk.Application;
using Xunit;

// GTK is driven from one thread at a time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.MonoViews.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own profile snapshot and
    /// Dispose cleanup.
    /// </summary>
    public class LoginViewTests : IDisposable
    {
        // Closing the window saves its layout among the user's profiles; the files the tests add are removed.
        private readonly string[] m_profiles = ListProfiles();

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        public void Dispose()
        {
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        private class LoginProbe : ProbeApplication
        {
            public LoginProbe()
            {
                ApplicationContext = new ProbeContext();
            }
        }

        /// <summary>
        /// Looks only at the object's own runtime type, so it finds no private field declared in a
        /// base class.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // The login window with no saved local users yet: it opens with the user name and password fields.
        [Fact]
        public void LoginWindowWithNoSavedUsersShowsItsFields()
        {
            Application.Init();
            var previous = ApplicationContext.Current;
            ApplicationContext.Current = SmartApplication.Create<LoginProbe>().ApplicationContext;
            try
            {
                var view = new LoginView();
                view.Show();
                // Drains the GTK queue so the window is realized and shown before any control's
                // visibility is read.
                while (Application.EventsPending())
                    Application.RunIteration();
                var brief = (MonoControl)Field(view, "briefRegistrationControl");
                Assert.True(brief.Visible && ((MonoControl)Field(brief, "UserName")).Visible && ((MonoControl)Field(brief, "utePassword")).Visible);
                // The password field hides what is typed.
                var password = typeof(Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor).GetField("m_controleditor", BindingFlags.NonPublic | BindingFlags.Instance);
                // A Gtk.Entry with Visibility false shows mask characters instead of the typed
                // ones.
                Assert.False(((Gtk.Entry)password.GetValue(Field(brief, "utePassword"))).Visibility);
                view.Close();
            }
            finally
            {
                ApplicationContext.Current = previous;
            }
        }

        // Offline start: the login window opens with its settings, the registration fields on the settings'
        // first page and the offline box ticked.
        [Fact]
        public void OfflineStartShowsTheSettingsWithTheRegistrationFields()
        {
            Application.Init();
            var previous = ApplicationContext.Current;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            try
            {
                ApplicationContext.Current = SmartApplication.Create<LoginProbe>().ApplicationContext;
                // IsOffline true makes the window open with its settings shown, which the asserts
                // below check.
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UserName = "ivanov", IsOffline = true };
                var view = new LoginView();
                view.Show();
                while (Application.EventsPending())
                    Application.RunIteration();
                var settings = (MonoControl)Field(view, "loginSettingsControl");
                var brief = (MonoControl)Field(view, "briefRegistrationControl");

                Assert.True(settings.Visible);
                // The registration fields must sit inside the settings' registration panel, not in
                // their usual place.
                Assert.Same(Field(settings, "registrationPanel"), brief.Parent);
                Assert.True(((MonoCheckEditor)Field(settings, "IsOffline")).Checked);
                view.Close();
            }
            finally
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
                ApplicationContext.Current = previous;
            }
        }

        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                // Answers as if the default button were pressed: its one-based position, or 0 when
                // it is not among the buttons.
                return Array.IndexOf(arrayButtons, defaultButton) + 1;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return defaultButton;
            }
        }

        // The login screen as the presenter shows it (with the application's update component): OK offline
        // with a password that does not match the saved one is refused with the window's own message.
        [Fact]
        public void WrongOfflinePasswordIsRefusedWithTheWindowsMessage()
        {
            Application.Init();
            var previous = ApplicationContext.Current;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            var file = Path.Combine(PathHelper.ApplicationDataPath, "LocalUsers.xml");
            var saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var settingsFile = SystemSettings.ConfigurationFile;
            // A temporary settings file keeps anything the login flow writes away from the user's
            // real one.
            SystemSettings.ConfigurationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".settings.xml");
            var chooser = new RecordingChooseBox();
            // Every choose box the window raises goes to the recorder, which notes the text and
            // answers without a dialog; finally resets it to null.
            ChooseBox.InitChooseBox(chooser);
            try
            {
                ApplicationContext.Current = SmartApplication.Create<LoginProbe>().ApplicationContext;
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UserName = "ivanov", Server = "127.0.0.1", DataBase = "budget" };
                var users = new LocalUsers();
                // The stored password is the hash of the name with "right", so "wrong" typed later
                // cannot match.
                users.AddItem(new LocalUser { Name = "ivanov", Password = RegistrationModel.GetPasswordHashCode("ivanov", "right") });
                users.Save();
                var view = new LoginView { Presenter = new LoginPresenter("login") { AppUpdateProxy = new AppUpdateProxy(new AppUpdate()) } };
                var stillOpen = false;
                // ShowLogin runs the main loop until the window closes, so the user's actions are
                // scheduled on a timer that fires inside it.
                GLib.Timeout.Add(300, () =>
                {
                    // Offline is switched on only here, after the window opened with the online
                    // configuration, so OK checks the saved local user.
                    CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline = true;
                    ((MonoControl)Field(Field(view, "briefRegistrationControl"), "utePassword")).Text = "wrong";
                    ((MonoButton)Field(view, "btnOK")).PerformClick();
                    // Read right after OK: a refused login must leave the window open.
                    stillOpen = view.Visible;
                    ((MonoButton)Field(view, "btnCancel")).PerformClick();
                    // Returning false makes the timer fire just once.
                    return false;
                });

                // Cancel ends the loop, so ShowLogin reports no login.
                Assert.False(view.ShowLogin());
                Assert.True(stillOpen);
                // Exactly one message, the window's wrong-password text, and no other box.
                Assert.Equal(new[] { "Неверный пароль. Пароли вводятся с учетом регистра" }, chooser.Texts);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
                File.Delete(SystemSettings.ConfigurationFile);
                SystemSettings.ConfigurationFile = settingsFile;
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
                ApplicationContext.Current = previous;
                if (saved == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, saved);
            }
        }
    }
}
