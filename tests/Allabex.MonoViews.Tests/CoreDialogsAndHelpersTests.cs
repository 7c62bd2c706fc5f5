/*
 * Dialogs that block in a modal loop are driven by GLib timeouts, which find and click their
 * buttons while the call waits. The other tests cover six-digit date parsing, restoring a grid's
 * active row from a saved profile, and saving and loading a dock layout. Profiles are written
 * under fixed names and removed in finally blocks, and the culture and configuration statics are
 * put back the same way. The class sits in the "start" collection, so xUnit does not run it in
 * parallel with other classes of that collection.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Personalization;
using Allabex.Core.Utils;
using Allabex.Core.Views.UI.MainForm;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 065's message boxes, name dialog and profile and date helpers.
    [Collection("start")]
    public class CoreDialogsAndHelpersTests
    {
        /// <summary>
        /// Minimal main form: its startup hooks do nothing and its events are declared but never
        /// raised here.
        /// </summary>
        private class OwnerForm : MonoForm, IMainForm
        {
            public event EventHandler<ClosingEventArgs> MainFormClosing;
            public event EventHandler MainFormClosed;
            public event EventHandler MainFormShown;
            public void OnBeforeStartUp() { }
            public void OnAfterStartUp() { }
        }

        private static bool Visible(string title)
        {
            // True when any visible top-level window has exactly this title.
            return Gtk.Window.ListToplevels().Any(w => w.Visible && w.Title == title);
        }

        /// <summary>
        /// Searches the GTK widget tree depth first for the MonoButton stored under the
        /// "MonoControl" data key with the given text, and returns null when there is none.
        /// </summary>
        private static MonoButton Button(Gtk.Widget widget, string text)
        {
            var button = widget.Data["MonoControl"] as MonoButton;
            if (button != null && button.Text == text)
                return button;
            var container = widget as Gtk.Container;
            return container == null ? null : container.Children.Select(c => Button(c, text)).FirstOrDefault(b => b != null);
        }

        // A box asked with a list of buttons while the main window is open answers with the button pressed.
        [Fact]
        public void ButtonListBoxAnswersWhileTheMainWindowIsOpen()
        {
            Application.Init();
            var owner = new OwnerForm();
            // Owner is made the main form before it is shown, so the box is asked while a main
            // window is open.
            SmartApplication.Create<ProbeApplication>().InitMainForm(owner);
            owner.Show();
            try
            {
                // Polls every 300 ms, returning true to keep polling until a visible window has
                // the button, then clicks it and returns false to stop. The poll is needed because
                // Show blocks until the box is answered.
                GLib.Timeout.Add(300, () =>
                {
                    var no = Gtk.Window.ListToplevels().Where(w => w.Visible).Select(w => Button(w, "Нет")).FirstOrDefault(b => b != null);
                    if (no == null)
                        return true;
                    no.PerformClick();
                    return false;
                });

                // Buttons are listed separated by semicolons, and the answer is the pressed
                // button's position counted from 1, so the second button gives 2.
                Assert.Equal(2, new ChooseBoxMono().Show("Сохранить?", "Вопрос", ChooseIcons.Question, "", "Да;Нет"));
            }
            finally
            {
                owner.Close();
            }
        }

        // A name the validator refuses leaves the name dialog open; it ends with «Отмена».
        [Fact]
        public void RefusedNameKeepsTheNameDialogOpen()
        {
            Application.Init();
            // The validator returns false for every name, so OK can never be accepted.
            var form = new FormDataInput { NodeName = "Отчёты", Validator = name => false };
            var ok = (MonoButton)typeof(FormDataInput).GetField("ubOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            var cancel = (MonoButton)typeof(FormDataInput).GetField("ubCancel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // At 300 ms OK is clicked and refused. At 600 ms Cancel is clicked only if the dialog
            // is still visible under its title, which is what makes ShowDialog return Cancel.
            GLib.Timeout.Add(300, () => { ok.PerformClick(); return false; });
            GLib.Timeout.Add(600, () =>
            {
                if (Visible("Введите имя каталога"))
                    cancel.PerformClick();
                return false;
            });

            Assert.Equal(MonoDialogResult.Cancel, form.ShowDialog());
        }

        // Six digits are read day first whatever order the culture's short date has.
        [Fact]
        public void SixDigitDateIsReadDayFirst()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // en-US puts the month first, so read in the culture's order, 25 would be a month. Day
            // first gives 25, month 03 and year 24, which is 25 March 2024.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                DateTime value;
                Assert.True(CalendarUtils2.TryParse("250324", out value));
                Assert.Equal(new DateTime(2024, 3, 25), value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The row saved for a dictionary becomes current again when its close code has spaces around it.
        [Fact]
        public void DictionaryRestoresTheRowSavedUnderAPaddedCloseCode()
        {
            Application.Init();
            var table = new DataTable();
            table.Columns.Add("CODE");
            table.Rows.Add("01");
            table.Rows.Add("02");
            table.Rows.Add("03");
            var saved = new MonoGridControl { DataSource = table };
            // The second row ("02") is current in the saved grid.
            saved.ActiveRow = saved.Rows[1];
            // The restored grid gets a copy of the table, so only the profile carries the current
            // row across.
            var restored = new MonoGridControl { DataSource = table.Copy() };
            try
            {
                // The close code is padded with spaces on both sides, and the saved row must still
                // be found by its CODE column.
                DictionaryUtils.SaveProfile(saved, "saved_profiles", " CODE ");
                DictionaryUtils.LoadProfile(restored, "saved_profiles", " CODE ");

                Assert.Equal("02", restored.ActiveRow.Cells["CODE"].Value);
            }
            finally
            {
                // The profile is stored under DICTIONARY_ plus the name, and it is removed so
                // later runs start without it.
                new Profile<DictionarySettings>().Remove("DICTIONARY_saved_profiles");
            }
        }

        // A dock layout saved with no docked area loads and stays among the profiles.
        [Fact]
        public void DockLayoutWithoutAreasIsKeptOnLoad()
        {
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // The platform configuration is swapped for one with the explorer bar off and restored
            // in finally.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UseExplorerBar = false };
            // A fresh dock manager, so its areas have nothing docked.
            var areas = new MonoDockManager().DockAreas;
            try
            {
                areas.SaveProfile("saved_profiles");
                areas.LoadProfile("saved_profiles");

                // The layout is stored under DOCK_ plus the name.
                Assert.NotNull(new Profile<DockAreasSettings>().Get("DOCK_saved_profiles"));
            }
            finally
            {
                new Profile<DockAreasSettings>().Remove("DOCK_saved_profiles");
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
            }
        }
    }
}
