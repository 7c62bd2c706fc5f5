/*
 * Runs macros through the task layer rather than calling their wrappers directly. Form registers
 * every task of the MacrosTasks assembly with TaskProvider, then draws a DocumentEditView whose
 * aliases make HEAD table 1 and SPEC table 2. The first test names two macros in a control schema,
 * by a short and a full name. It raises the form's dictionary select and drives the sequence
 * through MacroFunctionsManager2, as a form's handler would. The second test calls the
 * ChangeDSCurRec task by name with positional arguments and checks which HEAD row the bound text
 * box shows.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.Tasks.Macros;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's task gateways on a document form (table 1 HEAD, table 2 SPEC), with the tasks of 072 registered
    // as the Meta add-in's start registers them.
    public class MetaMacrosTasksTests
    {
        private class TestContext : ApplicationContext
        {
        }

        private static DocumentEditView Form(DataSet data, ControlSchemasDictionary schemas)
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            // Registration runs on every Form call, so every test here can reach tasks by name.
            TaskProvider.RegisterTasks(typeof(MacrosTasks).Assembly);
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "HEAD" });
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 2, Name = "SPEC" });
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            return view;
        }

        /// <summary>
        /// Turns name/value pairs into the parameter dictionary that PrepareFunction needs, e.g.
        /// ("X_FIELD", "LOGIN") becomes values["X_FIELD"] = "LOGIN".
        /// </summary>
        private static FunctionsFunction Call(string name, params string[] parameters)
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < parameters.Length; i += 2)
                values[parameters[i]] = parameters[i + 1];
            return MacroFunctionsManager2.PrepareFunction(name, values);
        }

        // The e-mail field's schema names two macros; the form's dictionary call runs them as a sequence
        // (as a form's handler does), each reaching its wrapper through MacrosTasks by its short or full name.
        [Fact]
        public void AControlsMacrosRunThroughMacrosTasks()
        {
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            foreach (var column in new[] { "NUM", "EMAIL", "LOGIN" })
                head.Columns.Add(column, typeof(string));
            head.Rows.Add("5", "anna@example.org", null);
            data.Tables.Add("SPEC").Columns.Add("CODE", typeof(string));
            // The email field lists both macros: one copies the address's login into LOGIN, the
            // other disables the NUM field while table 2 is empty.
            var email = new ControlSchema2
            {
                ObjectCode = "email", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "EMAIL", KeyColumnName = "",
                ControlDictionaryMethod = new Functions
                {
                    Items = new[]
                    {
                        Call("SetEmailLogin", "X_CTRLNAME", "email", "X_FIELD", "LOGIN"),
                        Call("Budget.Document.DisableIfDSEmpty", "X_FIELDS", "1.NUM", "X_DSNUM", "2"),
                    },
                },
            };
            var schemas = new ControlSchemasDictionary
            {
                { "num", new ControlSchema2 { ObjectCode = "num", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM", KeyColumnName = "" } },
                { "email", email },
            };
            var view = Form(data, schemas);
            MacroSequence macro = null;
            // Stands in for a form's handler: it wraps the functions of the event into a
            // MacroSequence and starts it.
            view.DictionaryCallEvent += (sender, e) =>
            {
                macro = new MacroSequence(null, e.Functions) { DocumentOutcomeInfo = view.OutcomeInfo };
                MacroFunctionsManager2.ExecuteNextStep(null, macro);
            };

            // Selecting from the email field raises DictionaryCallEvent with the schema's
            // functions.
            view.FireDictionarySelect(new DictionaryArguments { ControlSchema = email });

            // Completion, the filled LOGIN and the disabled NUM show that both steps of the
            // sequence ran.
            Assert.True(macro.IsCompleted);
            Assert.Equal("anna", head.Rows[0]["LOGIN"]);
            Assert.False(((MonoControl)view.GetControlByCode("num")).Enabled);
        }

        // ChangeDSCurRec: the row of table 1 that the condition picks from the grid's active row becomes the
        // current record of table 1's fields.
        [Fact]
        public void ChangeDSCurRecMovesTheFieldsToTheRowTheConditionPicks()
        {
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("NUM", typeof(string));
            head.Rows.Add("A");
            head.Rows.Add("B");
            var spec = data.Tables.Add("SPEC");
            spec.Columns.Add("CODE", typeof(string));
            spec.Rows.Add("B");
            spec.Rows.Add("A");
            // Both tables start with unchanged rows, in the order added: HEAD A, B and SPEC B, A.
            data.AcceptChanges();
            var schemas = new ControlSchemasDictionary
            {
                { "num", new ControlSchema2 { ObjectCode = "num", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM", KeyColumnName = "" } },
                { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "SPEC" } },
                { "code", new ControlSchema2 { ObjectCode = "code", Type = ControlType.MapSimple, TableName = "SPEC", ColumnName = "CODE" } },
            };
            var view = Form(data, schemas);
            var grid = (KSGrid2)view.GetControlByCode("grid");
            // SPEC row 0 holds CODE "B", so {2.CODE} in the condition becomes 'B'.
            grid.MonoGrid.ActiveRow = grid.MonoGrid.Rows[0];
            // Before the task, the field shows HEAD's first row, "A".
            var before = ((KSTextBox2)view.GetControlByCode("num")).Text;

            // Arguments are the grid's code, the target table order "1" and the condition; NUM =
            // 'B' selects HEAD's second row.
            TaskProvider.Execute("Meta.Document.ChangeDSCurRec", view.OutcomeInfo, "grid", "1", "NUM = '{2.CODE}'");

            Assert.Equal("A", before);
            Assert.Equal("B", ((KSTextBox2)view.GetControlByCode("num")).Text);

            // The macros' own form names the field unbraced ("link_up=2.link"; 087 read only braces).
            grid.MonoGrid.ActiveRow = grid.MonoGrid.Rows[1];
            // With SPEC row 1 active, the unbraced 2.CODE resolves to "A", so the field moves back
            // to HEAD's first row.
            TaskProvider.Execute("Meta.Document.ChangeDSCurRec", view.OutcomeInfo, "grid", "1", "NUM = '2.CODE'");
            Assert.Equal("A", ((KSTextBox2)view.GetControlByCode("num")).Text);
        }
    }
}
