using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document form with a date field and a check box, and its dictionary prompt's "don't ask again" box.
    public class MetaDateCheckFieldsAndPromptTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // A form with a date field draws (064's date combo failed on its format before any value was set) and a day
        // typed in full into the date box goes into the document (its text never reached the value); the check box
        // shows the document's value (064's CheckedValue showed nothing) and an unticked box writes false back; the time
        // field shows the time its cell keeps as hours.minutes (it showed the time of day now, and wrote that back on leaving).
        [Fact]
        public void DocumentFormTakesItsDateAndCheckBoxFields()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("PAID", typeof(bool));
            head.Columns.Add("DAT", typeof(DateTime));
            head.Columns.Add("TM", typeof(decimal));
            head.Rows.Add(true, new DateTime(2024, 3, 1), 10.30m);
            data.AcceptChanges();
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2
                {
                    ControlSchemas = new ControlSchemasDictionary
                    {
                        { "paid", new ControlSchema2 { ObjectCode = "paid", Type = ControlType.CheckBox, TableName = "HEAD", ColumnName = "PAID", Title = "Оплачен" } },
                        { "dat", new ControlSchema2 { ObjectCode = "dat", Type = ControlType.DateTimeDate, TableName = "HEAD", ColumnName = "DAT" } },
                        { "tm", new ControlSchema2 { ObjectCode = "tm", Type = ControlType.TimeEditor, TableName = "HEAD", ColumnName = "TM" } },
                    },
                },
                DocumentSettings = new DocumentSettingsOutcome(),
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };

            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            var dat = (KSDateTimeEditor2)view.GetControlByCode("dat");
            var shownDate = dat.Value;
            dat.Text = "05.06.2025";
            var paid = (KSCheckEditor2)view.GetControlByCode("paid");
            var shown = paid.Checked;
            paid.Checked = false;

            Assert.Equal(new DateTime(2024, 3, 1), shownDate);
            Assert.Equal(new DateTime(2025, 6, 5), head.Rows[0]["DAT"]);
            Assert.True(shown);
            Assert.Equal(new TimeSpan(10, 30, 0), ((DateTime)((KSTimeEditor)view.GetControlByCode("tm")).Value).TimeOfDay);
            Assert.False((bool)head.Rows[0]["PAID"]);
        }

        // The dictionary prompt's "don't ask again" box ticked and OK turn the prompt off in the saved settings
        // (the box's value after a tick was read as a bool it was not).
        [Fact]
        public void TickedDontAskAgainTurnsThePromptOff()
        {
            Application.Init();
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            var file = SystemSettings.ConfigurationFile;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UseAdditionalDictionaryFilter = true };
            SystemSettings.ConfigurationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".settings.xml");
            try
            {
                var field = new KSTextBox2
                {
                    Schema = new ControlSchema2
                    {
                        ObjectCode = "bank", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "BANK", KeyColumnName = "",
                        ControlDictionaryMethod = new Functions { Items = new[] { MacroFunctionsManager2.PrepareFunction("getDict", new Dictionary<string, object> { { "cDict", "DICTIONARY_BANK" }, { "PROMPT", "1" } }) } },
                    },
                    ReadOnly = true,
                };
                DictionaryArguments call = null;
                field.DictionaryCallEvent += (sender, e) => call = e;
                field.DictionarySelect(string.Empty, true, ControlState.Modify);
                var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Дополнительная фильтрация");
                var prompt = (SearchView)window.Child.GetType().GetProperty("Owner").GetValue(window.Child);

                ((MonoCheckEditor)Field(prompt, "ultraCheckEditor1")).Checked = true;
                ((MonoButton)Field(prompt, "ubOK")).PerformClick();

                Assert.NotNull(call);
                Assert.False(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAdditionalDictionaryFilter);
                Assert.True(File.Exists(SystemSettings.ConfigurationFile));
            }
            finally
            {
                File.Delete(SystemSettings.ConfigurationFile);
                SystemSettings.ConfigurationFile = file;
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
            }
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
