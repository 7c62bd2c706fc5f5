/*
 * Tests the form macro helpers and the dictionary form. The first test checks that a disable value
 * containing "like" inside a word is matched as the whole word. The second draws a one-field edit
 * form over a one-row HEAD table, then runs the SetColStateCond macro, whose column and condition
 * refer to HEAD through alias order 1. The Dictionary helper builds a three-row CURRENCY
 * dictionary, draws it and runs its OnLoad by reflection; the last two tests differ only in the
 * search text they pass to it and in what they do to the loaded form.
 */
using System;
using System.Data;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's form macros (a "like" word without a space, RowCount before more brackets) and its dictionary
    // (Ctrl+End, the filter note after the filter is cleared).
    public class MetaFormMacrosAndDictionaryTests
    {
        /// <summary>
        /// Empty context, assigned only when ApplicationContext.Current is null.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        // A disable value with "like" inside a word and no space is matched as it is.
        [Fact]
        public void DisableValueWithLikeInsideAWordMatchesExactly()
        {
            var values = new DisableValuesEx();
            values.AddValue("likely");

            // Matching ignores case ("Likely" matches "likely") and compares the whole value, so
            // "unlikely", which merely contains it, does not match.
            Assert.True(values.CheckValue("Likely"));
            Assert.False(values.CheckValue("unlikely"));
        }

        // "RowCount(1) = 1 and (1=1)" keeps its bracketed tail, so the condition holds and state 3 locks 1.NUM.
        [Fact]
        public void RowCountConditionKeepsTheTextAfterIt()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            data.Tables.Add("HEAD").Columns.Add("NUM", typeof(string));
            data.Tables["HEAD"].Rows.Add("5");
            // Alias order 1 names HEAD, so "1.NUM" is HEAD.NUM and RowCount(1) counts HEAD's
            // single row: 1 = 1 and (1=1) both hold.
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "HEAD" });
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary
                {
                    { "num", new ControlSchema2 { ObjectCode = "num", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM", KeyColumnName = "" } },
                } },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            // The macro gets no function, only the document outcome info whose view it acts on.
            var macro = new MacroSequence((FunctionsFunction)null) { DocumentOutcomeInfo = outcomeInfo };
            macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments();
            macro.Arguments["X_COLUMNS"] = "1.NUM";
            macro.Arguments["X_CONDITION"] = "RowCount(1) = 1 and (1=1)";
            // State "3" is the one the assertion expects to leave the NUM field disabled.
            macro.Arguments["X_STATE"] = "3";

            SetColStateCond.Execute(macro);

            // The field is looked up by its object code, "num", and must be disabled.
            Assert.False(((MonoControl)view.GetControlByCode("num")).Enabled);
        }

        private static DictionaryView Dictionary(string searchText)
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("CURRENCY");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CHECKED", typeof(int));
            // LINK 1 to 3 with CHECKED 0, so the grid's last row has index 2.
            for (int i = 1; i <= 3; i++)
                table.Rows.Add(i, "Валюта " + i, 0);
            var identifier = new DictionaryIdentifier("CURRENCY");
            // Null means no search text; any other value makes the dictionary filtered.
            identifier.FilterData.SearchText = searchText;
            var view = new DictionaryView { OutcomeInfo = new DocumentSelectOutcomeInfo
            {
                Outcome = new RelationalOutcome { Data = data },
                OutcomeIdentifier = identifier,
                DocumentSettings = new DocumentSettingsOutcome { Title = "Валюты", OpenCode = "NAME", CloseCode = "LINK" },
                DataIsUpdatedFromServer = true,
            } };
            view.Draw(new MacrosViewState { DictionaryArguments = new DictionaryArguments { ShowSelectForm = true, ControlStateInfo = new ControlStateInfo() }, Selection = Selection.Single });
            // OnLoad is declared on MonoForm and is not public, so it is called by reflection
            // after Draw, as showing the form would.
            typeof(MonoForm).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
            return view;
        }

        // Ctrl+End in the dictionary's grid goes to the last row.
        [Fact]
        public void CtrlEndGoesToTheLastRow()
        {
            var view = Dictionary(null);
            var grid = view.KSCtrlGrid.MonoGrid;
            grid.ActiveRow = grid.Rows[0];

            // End with the Control modifier, sent through MonoControl's non-public OnKeyDown on
            // the grid itself.
            typeof(MonoControl).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new MonoKeyEventArgs(MonoKeys.End, Gdk.ModifierType.ControlMask) });

            // Index 2 is the last of the three rows.
            Assert.Equal(2, grid.ActiveRow.Index);
        }

        // The filter note goes away when a refresh comes after the search text was cleared.
        [Fact]
        public void FilterNoteIsHiddenAfterTheFilterIsCleared()
        {
            var view = Dictionary("руб");
            // The note is a private field reached by reflection.
            var note = (MonoControl)typeof(DictionaryView).GetField("filterText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            // Visibility is read before clearing, to show the note was shown while the search text
            // was set.
            var shown = note.Visible;

            ((DictionaryIdentifier)view.OutcomeInfo.OutcomeIdentifier).FilterData.SearchText = null;
            // The refresh must notice that the search text on the identifier is now null.
            view.RefreshView(new MacrosViewState());

            Assert.True(shown);
            Assert.False(note.Visible);
        }
    }
}
