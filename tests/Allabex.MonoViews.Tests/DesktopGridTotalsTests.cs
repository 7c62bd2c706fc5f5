using System;
using System.Data;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // A grid's totals as 072's dictionary shows them.
    public class DesktopGridTotalsTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // The Σ button of a dictionary's tick column sums the ticks, an empty cell counting as none (064's column
        // header converted every cell, so an empty one threw in the button's handler and ended the program).
        [Fact]
        public void SumOfATickColumnSkipsEmptyCells()
        {
            Gtk.Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("CURRENCY");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("CHECKED", typeof(int)).Caption = "~CHK_Отм";
            table.Rows.Add(1, 1);
            table.Rows.Add(2, DBNull.Value);
            table.Rows.Add(3, 1);
            var view = new DictionaryView { OutcomeInfo = new DocumentSelectOutcomeInfo
            {
                Outcome = new RelationalOutcome { Data = data },
                OutcomeIdentifier = new DictionaryIdentifier("CURRENCY"),
                DocumentSchema = new DocumentSchemaOutcome2 { Title = "Валюты", ControlSchemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary() },
                DocumentSettings = new DocumentSettingsOutcome { Title = "Валюты", OpenCode = "LINK", CloseCode = "LINK" },
                DataIsUpdatedFromServer = true,
            } };
            view.Draw(new MacrosViewState { DictionaryArguments = new DictionaryArguments { ShowSelectForm = true }, Selection = Selection.Multi });
            typeof(MonoForm).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
            var header = view.KSCtrlGrid.MonoGrid.Columns["CHECKED"].Header;
            var button = (Gtk.ToggleButton)header.GetType().GetField("AutosumButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(header);
            var label = (Gtk.Label)header.GetType().GetField("m_autosumLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(header);

            Assert.True(button.Visible);
            button.Relief = Gtk.ReliefStyle.Normal; // as the header's click on Σ does

            Assert.Equal("Σ = " + 2d.ToString("##,###,##0.00"), label.Text);
        }
    }
}
