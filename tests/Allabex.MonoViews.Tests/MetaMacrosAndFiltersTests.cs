/*
 * Exercises single macros, the document filter window and the schema window against small
 * in-memory DataSets. Form builds a drawn DocumentEditView whose aliases give HEAD order 1 and
 * SPEC order 2, so macro arguments such as "1.NUM" or X_DSNUM "2" resolve to these tables. Macro
 * wraps that view's outcome info in a MacroSequence carrying name/value arguments. Each macro is
 * executed directly, and the test asserts on control state, table cells or the texts captured by a
 * recording ChooseBox. The filter and schema tests reach protected OnLoad handlers and private
 * grid fields through reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's form macros on a document form (table 1 HEAD with NUM, EMAIL, LOGIN; table 2 SPEC), its document
    // filter dialog run by its tasks and its schema window.
    public class MetaMacrosAndFiltersTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Builds the shared document form: HEAD has one row with NUM "5", an empty LOGIN and equal
        /// PASS1/PASS2, while SPEC stays empty.
        /// </summary>
        private static DocumentEditView Form(out DataSet data)
        {
            Application.Init();
            // The ?? keeps any context set earlier, so repeated calls across tests reuse one
            // ApplicationContext.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            data = new DataSet();
            var head = data.Tables.Add("HEAD");
            foreach (var column in new[] { "NUM", "EMAIL", "LOGIN", "PASS1", "PASS2" })
                head.Columns.Add(column, typeof(string));
            head.Rows.Add("5", "anna@example.org", null, "секрет", "секрет");
            data.Tables.Add("SPEC").Columns.Add("SUM", typeof(decimal));
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "HEAD" });
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 2, Name = "SPEC" });
            var schemas = new ControlSchemasDictionary();
            // Each code maps to a text box on the HEAD column of the same name upper-cased, e.g.
            // "pass1" to PASS1; LOGIN gets no control, so its result is read from the table.
            foreach (var code in new[] { "num", "email", "pass1", "pass2" })
                schemas.Add(code, new ControlSchema2 { ObjectCode = code, Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = code.ToUpper(), KeyColumnName = "" });
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            // The view and its outcome info point at each other before Draw, so the view is fully
            // linked when it builds its controls.
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            return view;
        }

        /// <summary>
        /// Records every prompt; the button-list overload answers 1 and the other hands back the
        /// default button it was given.
        /// </summary>
        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return 1;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return defaultButton;
            }
        }

        /// <summary>
        /// Arguments come as name/value pairs: ("X_FIELDS", "1.NUM") sets Arguments["X_FIELDS"] =
        /// "1.NUM"; an odd count makes arguments[i + 1] read past the end.
        /// </summary>
        private static MacroSequence Macro(DocumentEditView view, params string[] arguments)
        {
            var macro = new MacroSequence((FunctionsFunction)null) { DocumentOutcomeInfo = view.OutcomeInfo };
            for (int i = 0; i < arguments.Length; i += 2)
                macro.Arguments[arguments[i]] = arguments[i + 1];
            return macro;
        }

        // DisableIfDSEmpty: an empty table 2 disables the field bound to 1.NUM; X_INVERT=1 enables it instead.
        [Fact]
        public void DisableIfDSEmptyFollowsTheTableAndItsInversion()
        {
            var view = Form(out var data);
            var num = (MonoControl)view.GetControlByCode("num");

            DisableIfDSEmpty.Execute(Macro(view, "X_FIELDS", "1.NUM", "X_DSNUM", "2"));
            // The state is saved here because the second run, with X_INVERT, flips the same
            // control.
            var disabled = !num.Enabled;
            DisableIfDSEmpty.Execute(Macro(view, "X_FIELDS", "1.NUM", "X_DSNUM", "2", "X_INVERT", "1"));

            Assert.True(disabled);
            Assert.True(num.Enabled);
        }

        // DisableControlsByValues in clear mode 1: a value of 1.NUM among X_DISABLEVALUES (any case) empties the cell 1.EMAIL.
        [Fact]
        public void DisableControlsByValuesClearsTheCellOnAMatchingValue()
        {
            var view = Form(out var data);
            // NUM holds "5", which is among "7, 5", so the match triggers clear mode and EMAIL
            // takes the X_EMPTYVALUE "-".
            var macro = Macro(view, "X_DISABLEVALUES", "7, 5", "X_CTRLNAME", "1.NUM", "X_CTRLIDS", "1.EMAIL", "X_CLEARMODE", "1", "X_EMPTYVALUE", "-");
            macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments();

            DisableControlsByValues.Execute(macro);

            Assert.Equal("-", data.Tables["HEAD"].Rows[0]["EMAIL"]);
        }

        // CheckPassword: equal passwords pass silently; differing ones are told to the user.
        [Fact]
        public void CheckPasswordWarnsOnlyWhenThePasswordsDiffer()
        {
            var view = Form(out var data);
            var messages = new RecordingChooseBox();
            ChooseBox.InitChooseBox(messages);
            // Builds a fresh macro for each check, with its own source view and ControlStateInfo,
            // comparing the PASS1 and PASS2 fields.
            MacroSequence Check()
            {
                var macro = Macro(view, "X_OLDPASS", "1.PASS1", "X_NEWPASS", "1.PASS2");
                macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments { ControlStateInfo = new ControlStateInfo() };
                return macro;
            }

            int afterEqual;
            try
            {
                CheckPassword.Execute(Check());
                // Both fields hold the same text at this point, so the count should still be zero.
                afterEqual = messages.Texts.Count;
                ((MonoControl)view.GetControlByCode("pass2")).Text = "другой";
                // The pass2 control's text was just changed, so this second run compares differing
                // values.
                CheckPassword.Execute(Check());
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }

            Assert.Equal(0, afterEqual);
            // Only the second run's message is recorded, so the equal check added nothing.
            Assert.Equal(new[] { "Введенные пароли не совпадают" }, messages.Texts);
        }

        // SetEmailLogin: the part of the address before '@' goes into the field.
        [Fact]
        public void SetEmailLoginWritesTheLoginOfTheAddress()
        {
            var view = Form(out var data);

            SetEmailLogin.Execute(Macro(view, "X_CTRLNAME", "email", "X_FIELD", "LOGIN"));

            Assert.Equal("anna", data.Tables["HEAD"].Rows[0]["LOGIN"]);
        }

        // The document filter: its reset task (found by scanning 072, as the Meta add-in does) empties every
        // condition and the found documents; a date row asks for its date and takes the answer back.
        [Fact]
        public void DocumentFilterResetsItsConditionsAndTakesADate()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var conditions = data.Tables.Add("FILTER");
            foreach (var column in new[] { "title", "oper", "text", "type", "func", "value_c", "obj_code" })
                conditions.Columns.Add(column, typeof(string));
            conditions.Columns.Add("value_n", typeof(decimal));
            // One date condition (type "D") whose shown text and value_c are both filled; value_n
            // is the only decimal column.
            conditions.Rows.Add("Дата", "=", "01.02.2026", "D", "", "20260201", "DOC");
            data.Tables.Add("FOUND").Columns.Add("link", typeof(int));
            data.Tables["FOUND"].Rows.Add(3);
            // The filter view gets only an outcome whose Data holds FILTER and FOUND; the reset
            // task later works on these same tables.
            using (var view = new GetDocFilterView { OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } } })
            {
                // OnLoad is protected, so reflection runs the load handler that binds the view to
                // its data.
                typeof(GetDocFilterView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
                // The private ugSearch grid shows the FILTER rows; its active cell tells
                // SetDateValue where the date goes.
                var grid = (MonoGridControl)typeof(GetDocFilterView).GetField("ugSearch", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                grid.ActiveCell = grid.Rows[0].Cells["text"];
                // Writes the shown date and its sortable value into row 0, the row of the active
                // cell.
                view.SetDateValue(new[] { "02.03.2026", "20260302" }, 0, true);
                // Snapshot taken before the reset, because the reset task clears these same cells.
                var taken = new object[] { conditions.Rows[0]["text"], conditions.Rows[0]["value_c"] };
                // Scans the view's assembly for tasks, so ResetData can be found by its full name
                // below.
                TaskProvider.RegisterTasks(typeof(GetDocFilterView).Assembly);

                TaskProvider.Execute("Budget.WinViews.DocFilterTasks.ResetData", new BaseViewableOutcomeInfo { View = view });

                // The date reached both the shown text and value_c before the reset.
                Assert.Equal(new object[] { "02.03.2026", "20260302" }, taken);
                // After the reset, the operator, text and value_c are all DBNull and FOUND has no
                // rows.
                Assert.Equal(DBNull.Value, conditions.Rows[0]["oper"]);
                Assert.Equal(DBNull.Value, conditions.Rows[0]["text"]);
                Assert.Equal(DBNull.Value, conditions.Rows[0]["value_c"]);
                Assert.Empty(data.Tables["FOUND"].Rows);
            }
        }

        // The schema window lists the document's settings in name order and a row per control schema.
        [Fact]
        public void DocumentSchemaFormListsSettingsAndControlSchemas()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var settings = new DocumentSettingsOutcome();
            // Added as title then alias, so the alias-first rows below show the grid sorts
            // settings by name.
            settings.Properties["title"] = "Счёт";
            settings.Properties["alias"] = "INV";
            var schemas = new ControlSchemasDictionary { { "num", new ControlSchema2 { ObjectCode = "num", TableName = "HEAD", ColumnName = "NUM" } } };
            using (var form = new DocumentSchemaForm(null, null, settings, schemas))
            {
                // Picks the (object, EventArgs) OnLoad overload explicitly, since the form's load
                // handler takes a sender.
                typeof(DocumentSchemaForm).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(form, new object[] { null, EventArgs.Empty });
                // Reads the DataTable behind a private grid field by its name.
                DataTable Grid(string name) => (DataTable)((MonoGridControl)typeof(DocumentSchemaForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).DataSource;

                Assert.Equal(new object[] { "alias", "title" }, new[] { Grid("ugSettings").Rows[0][0], Grid("ugSettings").Rows[1][0] });
                Assert.Equal("HEAD", Grid("ugSchema").Rows[0]["TableName"]);
            }
        }
    }
}
