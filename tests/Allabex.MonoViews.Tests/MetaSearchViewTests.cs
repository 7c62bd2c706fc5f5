/*
 * Checks that a read-only text field, whose dictionary method carries a PROMPT argument, first
 * opens an additional-filter window and only then raises its dictionary call with the text typed
 * there. The test turns the filter on in the process-wide platform settings and drives the field.
 * It then finds the prompt among the GTK toplevel windows, fills the prompt's private editor and
 * clicks its OK button through reflection. Finally it puts the earlier settings back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.MonoViews.Tests
{
    // A read-only field whose dictionary call takes a prompt asks first for an additional filter (072
    // SearchView), where the user's settings allow it; the dictionary is then called with the text entered.
    public class MetaSearchViewTests
    {
        [Fact]
        public void ThePromptsFilterTextGoesToTheDictionaryCall()
        {
            Application.Init();
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // Config is a static setting seen by every test in the process. The old value is kept
            // on the line above and restored in finally, so later tests do not run with the
            // additional filter switched on.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UseAdditionalDictionaryFilter = true };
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

                // DictionarySelect returns true while the prompt is open but raises no
                // DictionaryCallEvent yet, so call stays null until OK is clicked.
                Assert.True(field.DictionarySelect(string.Empty, true, ControlState.Modify));
                Assert.Null(call);
                // the prompt is a window of its own (its form is not listed in OpenForms)
                var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Дополнительная фильтрация");
                // The window's child widget exposes its SearchView only through an "Owner"
                // property, read here by reflection. The cast throws if that property holds some
                // other type.
                var prompt = (SearchView)window.Child.GetType().GetProperty("Owner").GetValue(window.Child);
                ((MonoControl)Field(prompt, "ultraTextEditor1")).Text = "Сбер";
                ((MonoButton)Field(prompt, "ubOK")).PerformClick();

                // The call carries the text typed into the prompt and an Empty state, not the
                // Modify state that was passed to DictionarySelect.
                Assert.Equal("Сбер", call.ControlText);
                Assert.Equal(ControlState.Empty, call.ControlStateInfo.State);
            }
            finally
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
            }
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null for an unknown name, so a
        /// renamed field makes GetValue throw here.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
