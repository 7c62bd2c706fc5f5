/*
 * Checks the condition parser on plain expressions, then runs two form macros against a document
 * edit view built in memory. Each macro test builds the same kind of setup: a DataSet, aliases
 * that number its tables by Order, a control schema that binds control codes to table columns, and
 * an outcome info that holds all of these. SetAttr is reached by its task name once the Budget
 * macros assembly's tasks are registered. SetColStateCond is called directly. Both macro tests
 * initialise the application and make sure a context is current before the view is drawn.
 */
using System.Data;
using Allabex.Core;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;
using BudgetMacrosTasks = Allabex.Budget.MonoViews.Tasks.Macros.MacrosTasks;

namespace Allabex.MonoViews.Tests
{
    // The macro condition language (087 MacroUtils.ParseCondition) and the form macros that rest on it:
    // 062's SetAttr (an attribute set by a condition, run by its task name through 062's MacrosTasks) and 072's SetColStateCond (columns by a condition).
    public class ConditionMacroTests
    {
        /// <summary>
        /// A concrete, empty context that the macro tests install only when no context is current;
        /// it adds no behaviour.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Expected results are 1 when the condition holds, 0 when it fails and -1 when the text
        /// cannot be parsed. The cases that give -1 are a dangling operator, an unclosed bracket
        /// and an unclosed quote. Bare words compare as text, so abc&lt;&gt;abc is false, and a
        /// lone number such as 7 counts as holding.
        /// </summary>
        [Theory]
        [InlineData("5 > 0", 1)]
        [InlineData("2!=2 and 2!=3 or 10>=9,5", 1)]
        [InlineData("'Проект'!='Проект'", 0)]
        [InlineData("(1=1 or 1=2) and abc<>abc", 0)]
        [InlineData("7", 1)]
        [InlineData("5 >", -1)]
        [InlineData("(1=1", -1)]
        [InlineData("'open = 1", -1)]
        public void ParseConditionEvaluatesComparisonsAndLogic(string condition, int expected)
        {
            Assert.Equal(expected, condition.ParseCondition());
        }

        [Fact]
        public void SetAttrAppliesTheFirstSetWhenTheConditionHoldsElseTheSecond()
        {
            Application.Init();
            // The existing context is kept if another test already set one.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            // One HEAD row with NUM "5"; alias Order 1 names HEAD.
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("NUM", typeof(string));
            head.Rows.Add("5");
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "HEAD" });
            var schemas = new ControlSchemasDictionary();
            // Binds control code "num" to HEAD.NUM as a text box, which is the control the macro
            // addresses through X_CONTROLNAME.
            schemas.Add("num", new ControlSchema2 { ObjectCode = "num", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM", KeyColumnName = "" });
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            // A macro is handed only the outcome info, so the view is linked back onto it for the
            // macro to reach the controls.
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            var num = (IKSControl)view.GetControlByCode("num");
            // Registration must come before the first Execute, or the task name
            // "Budget.Dictionary.SetAttr" is not known.
            Allabex.Core.Tasks.TaskProvider.RegisterTasks(typeof(BudgetMacrosTasks).Assembly);

            // Builds a fresh macro for each run. X_ATTR carries visible=0, the set applied when
            // the condition holds, and X_ATTR2 carries visible=1, the set applied otherwise.
            MacroSequence Macro(string condition)
            {
                var macro = new MacroSequence((FunctionsFunction)null) { DocumentOutcomeInfo = outcomeInfo };
                macro.Arguments["X_CONTROLNAME"] = "num";
                macro.Arguments["X_ATTR"] = "<ctrl><prop name=\"visible\" value=\"0\"/></ctrl>";
                macro.Arguments["X_ATTR2"] = "<ctrl><prop name=\"visible\" value=\"1\"/></ctrl>";
                macro.Arguments["X_CONDITION"] = condition;
                return macro;
            }

            Allabex.Core.Tasks.TaskProvider.Execute("Budget.Dictionary.SetAttr", Macro("5 > 0 and 'Проект'!='Черновик'"));
            // The visibility is captured now, because the second run reverses it.
            var hidden = !num.AltVisible;
            // 1=2 fails, so X_ATTR2 makes the control visible again.
            Allabex.Core.Tasks.TaskProvider.Execute("Budget.Dictionary.SetAttr", Macro("1=2"));

            Assert.True(hidden);
            Assert.True(num.AltVisible);
        }
        // SetColStateCond over all rows: "{2.SUM} > 100" is taken row by row, and the rows it holds for
        // have their 2.SUM cleared.
        [Fact]
        public void SetColStateCondClearsTheCellsOfTheRowsTheConditionHoldsFor()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            data.Tables.Add("HEAD").Columns.Add("NUM", typeof(string));
            data.Tables["HEAD"].Rows.Add("1");
            // SPEC rows hold 50 and 150; alias Order 2 is SPEC, so "2.SUM" addresses this column
            // and only the second row exceeds 100.
            var spec = data.Tables.Add("SPEC");
            spec.Columns.Add("SUM", typeof(decimal));
            spec.Rows.Add(50m);
            spec.Rows.Add(150m);
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "HEAD" });
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 2, Name = "SPEC" });
            var schemas = new ControlSchemasDictionary
            {
                { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "SPEC", ColumnName = "", KeyColumnName = "" } },
                { "sum", new ControlSchema2 { ObjectCode = "sum", Type = ControlType.MapSimple, TableName = "SPEC", ColumnName = "SUM", KeyColumnName = "" } },
            };
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            var macro = new MacroSequence((FunctionsFunction)null) { DocumentOutcomeInfo = outcomeInfo };
            // SourceView gets an empty argument set. The state "3" and clear mode "1" are passed
            // as given, and X_ALLROWS "1" makes every row get checked.
            macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments();
            macro.Arguments["X_COLUMNS"] = "2.SUM";
            macro.Arguments["X_CONDITION"] = "{2.SUM} > 100";
            macro.Arguments["X_STATE"] = "3";
            macro.Arguments["X_ALLROWS"] = "1";
            macro.Arguments["X_CLEARMODE"] = "1";

            Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses.SetColStateCond.Execute(macro);

            // Row 0 (50) fails the condition and keeps its value, while row 1 (150) holds it and
            // is cleared to DBNull.
            Assert.Equal(50m, spec.Rows[0]["SUM"]);
            Assert.Equal(System.DBNull.Value, spec.Rows[1]["SUM"]);
        }
    }
}
