/*
 * Runs budget form macros against a real DocumentEditView built by Form(). Every column's control
 * there is a text box bound to one column of HEAD or REC, plus a grid over REC. Macro() wraps the
 * form in a MacroSequence whose next function is the NextStep task registered here, and fills its
 * arguments from name/value pairs. Each test executes one macro and reads back what it changed:
 * control states, a grid column's activation, a caption or NextStepRuns. UserPrompt gets its
 * answers from a stub chooser put into ChooseBox and removed afterwards.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;
using BudgetMacros = Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses;

namespace Allabex.MonoViews.Tests
{
    // 062's form macros on a document form (table 1 HEAD with ACC, BIC, RECIP_TYPE, DICT, DATE; table 2 REC with the recipient's fields, also in a grid).
    public class BudgetFormMacrosTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// A chooser stub: both Show overloads return the preset Answer without showing anything.
        /// </summary>
        private class AnsweringChooseBox : IChooseBox
        {
            public int Answer;

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                return Answer;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                return Answer;
            }
        }

        /// <summary>
        /// Counts NextStep calls. It is static, so a test compares against the value read before it
        /// acts, not against zero.
        /// </summary>
        public static int NextStepRuns;

        /// <summary>
        /// Registered under this name by Macro(); the sequence runs it when a macro goes on to its
        /// next step.
        /// </summary>
        [Task("Test.BudgetFormMacros.NextStep")]
        public static void NextStep(MacroSequence macro)
        {
            NextStepRuns++;
        }

        /// <summary>
        /// Makes a drawn form with one filled HEAD row and one empty REC row, and returns its
        /// outcome info, whose View is that form.
        /// </summary>
        private static DocumentEditOutcomeInfo Form()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var aliases = new ObjectAliases();
            var schemas = new ControlSchemasDictionary();
            // The first entry of each array is the table name and the rest are its columns. Table
            // index t gives alias order t + 1, so HEAD is 1 and REC is 2 in arguments such as
            // "1.ACC".
            var tables = new[] { new[] { "HEAD", "ACC", "BIC", "RECIP_TYPE", "DICT", "DATE" }, new[] { "REC", "RECIP_PASSP", "RECIP_INN1", "RECIP_NAME1", "RECIP_LACC", "sum_y02" } };
            for (int t = 0; t < tables.Length; t++)
            {
                var table = data.Tables.Add(tables[t][0]);
                aliases.Aliases.Add(new ObjectAliases.Alias { Order = t + 1, Name = tables[t][0] });
                for (int c = 1; c < tables[t].Length; c++)
                {
                    table.Columns.Add(tables[t][c], typeof(string));
                    // Control codes are the lowercased column names, which the tests pass to
                    // GetControlByCode.
                    var code = tables[t][c].ToLower();
                    schemas.Add(code, new ControlSchema2 { ObjectCode = code, Type = ControlType.TextBoxEdit, TableName = tables[t][0], ColumnName = tables[t][c], KeyColumnName = "" });
                }
            }
            // the account dictionary's pages, which DictAccountValidDict enables and disables
            foreach (var page in new[] { "DICT_ACCOUNT_PAGE_SUMKIND", "DICT_ACCOUNT_PAGE_CASH" })
                schemas.Add(page, new ControlSchema2 { ObjectCode = page, Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "DICT", KeyColumnName = "" });
            // The grid over REC is what the cell and title macros act on; sum2 and lacc map two
            // REC columns as well.
            schemas.Add("grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "REC", ColumnName = "", KeyColumnName = "" });
            schemas.Add("sum2", new ControlSchema2 { ObjectCode = "sum2", Type = ControlType.MapSimple, TableName = "REC", ColumnName = "sum_y02", KeyColumnName = "" });
            schemas.Add("lacc", new ControlSchema2 { ObjectCode = "lacc", Type = ControlType.MapSimple, TableName = "REC", ColumnName = "RECIP_LACC", KeyColumnName = "" });
            // In column order: an account, a BIC, recipient type 1, dictionary 2 and the document
            // date. These are the starting values the visibility tests later change.
            data.Tables["HEAD"].Rows.Add("40702810438000000006", "044525225", "1", "2", "15.03.2025");
            // REC gets one empty row so that the grid has a row 0.
            data.Tables["REC"].Rows.Add();
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            // View is set so that the tests can get the form back from the outcome info.
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            return outcomeInfo;
        }

        private static MacroSequence Macro(DocumentEditOutcomeInfo outcomeInfo, params string[] arguments)
        {
            // Registers this class's Task methods, so NextStep can be found by its name when a
            // macro goes on.
            TaskProvider.RegisterTasks(typeof(BudgetFormMacrosTests));
            var macro = new MacroSequence(new FunctionsFunction { Name = "Test.BudgetFormMacros.NextStep" }) { DocumentOutcomeInfo = outcomeInfo };
            // Arguments come in name, value order. An odd count makes the last name read past the
            // end of the array.
            for (int i = 0; i < arguments.Length; i += 2)
                macro.Arguments[arguments[i]] = arguments[i + 1];
            return macro;
        }

        // CheckAccountAndBIC: the account's control key fits the BIC; one changed digit is told as a mismatch.
        [Fact]
        public void CheckAccountAndBicMarksAMismatchAsAnError()
        {
            var form = Form();
            var view = (DocumentEditView)form.View;
            var descriptions = new List<string>();
            // The second account differs from the first only in its last digit.
            foreach (var account in new[] { "40702810438000000006", "40702810438000000007" })
            {
                ((MonoControl)view.GetControlByCode("acc")).Text = account;
                // The check writes its verdict into this ControlStateInfo; an empty description
                // means the account fits the BIC.
                var args = new DictionaryArguments { ControlStateInfo = new ControlStateInfo() };
                var macro = Macro(form, "X_BIC", "1.BIC", "X_ACCOUNT", "1.ACC");
                // The DictionaryArguments go in as the source view, which is where the result is
                // read from.
                macro.Arguments[MacroSequenceArguments.SourceView] = args;
                BudgetMacros.CheckAccountAndBic.Execute(macro);
                descriptions.Add(args.ControlStateInfo.ControlStatusDescription);
            }

            Assert.Equal(new[] { "", "Не соответствие счета и БИК" }, descriptions);
        }

        // A cash settlement centre's BIC (ending 000-002) checks the account with "0" and the BIC's 5th-6th digits.
        [Fact]
        public void CheckAccountUsesTheSettlementCentreRule()
        {
            // With a BIC ending in 000 the account passes; the same account against an ordinary
            // BIC fails.
            Assert.True(Allabex.Budget.MonoViews.PayProperties.CheckAccount("30101810400000000225", "044525000"));
            Assert.False(Allabex.Budget.MonoViews.PayProperties.CheckAccount("30101810400000000225", "044525225"));
        }

        // IlRecipTypeChange: recipient type 1 hides the person's fields of table 2, type 2 shows them.
        [Fact]
        public void IlRecipTypeChangeShowsThePersonsFieldsOnlyForType2()
        {
            var form = Form();
            var passport = (IKSControl)((DocumentEditView)form.View).GetControlByCode("recip_passp");

            // The first run sees RECIP_TYPE 1 from Form(). Visibility is read as AltVisible on the
            // REC passport field.
            BudgetMacros.IlRecipTypeChange.Execute(Macro(form));
            var hidden = !passport.AltVisible;
            // Only the DataSet value is changed; the macro is run again to apply it.
            form.Outcome.Data.Tables["HEAD"].Rows[0]["RECIP_TYPE"] = "2";
            BudgetMacros.IlRecipTypeChange.Execute(Macro(form));

            Assert.True(hidden);
            Assert.True(passport.AltVisible);
        }

        // DictAccountValidDict mode 1: an account of dictionary 2 hides the BIC, one of dictionary 1 shows it.
        [Fact]
        public void DictAccountValidDictShowsTheBicOnlyForDictionary1()
        {
            var form = Form();
            var bic = (IKSControl)((DocumentEditView)form.View).GetControlByCode("bic");

            // DICT starts as "2" in Form(), so the first run should hide the BIC.
            BudgetMacros.DictAccountValidDict.Execute(Macro(form, "X_CTRLMODE", "1"));
            var hidden = !bic.AltVisible;
            form.Outcome.Data.Tables["HEAD"].Rows[0]["DICT"] = "1";
            BudgetMacros.DictAccountValidDict.Execute(Macro(form, "X_CTRLMODE", "1"));

            Assert.True(hidden);
            Assert.True(bic.AltVisible);
        }

        // SetEnableCellProperty: mode 0 locks the grid column 2.RECIP_LACC, mode 1 opens it for editing.
        [Fact]
        public void SetEnableCellPropertyLocksAndOpensTheColumn()
        {
            var form = Form();
            var grid = (KSGrid2)((DocumentEditView)form.View).GetControlByCode("grid");
            var states = new List<MonoActivation>();
            foreach (var mode in new[] { "0", "1" })
            {
                var macro = Macro(form, "X_COLUMNNAMES", "2.RECIP_LACC", "X_MODE", mode);
                // These macros are given an empty DictionaryArguments as the source view.
                macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments();
                BudgetMacros.SetEnableCellProperty.Execute(macro);
                // Activation is read on the column, reached through a cell of row 0.
                states.Add(grid.MonoGrid.Rows[0].Cells["RECIP_LACC"].Column.CellActivation);
            }

            Assert.Equal(new[] { MonoActivation.NoEdit, MonoActivation.AllowEdit }, states.ToArray());
        }

        // SetEnableProperty: mode 1 disables the field 1.ACC ("0"), mode 0 makes it editable ("1"), mode 3 read-only ("2").
        [Fact]
        public void SetEnablePropertyDisablesOpensAndLocksTheField()
        {
            var form = Form();
            var acc = (IKSControl)((DocumentEditView)form.View).GetControlByCode("acc");
            var states = new List<string>();
            foreach (var mode in new[] { "1", "0", "3" })
            {
                var macro = Macro(form, "COLUMNNAMES", "1.ACC", "MODE", mode);
                macro.Arguments[MacroSequenceArguments.SourceView] = new DictionaryArguments();
                BudgetMacros.SetEnableProperty.Execute(macro);
                // Each mode's result is recorded as "Enabled/ReadOnly".
                states.Add(((MonoControl)acc).Enabled + "/" + acc.ReadOnly);
            }

            Assert.Equal(new[] { "False/False", "True/False", "True/True" }, states.ToArray());
        }

        // BR_ChangeTitle: the grid of table 2 titles its second-year sum after the document's date.
        [Fact]
        public void BrChangeTitleTitlesTheSumColumnsByTheDocumentsYear()
        {
            var form = Form();
            var grid = (KSGrid2)((DocumentEditView)form.View).GetControlByCode("grid");

            // BR_ChangeTitle is created as an instance, unlike the other macros, which are run
            // through a static Execute.
            new BudgetMacros.BR_ChangeTitle().Execute(Macro(form, "X_MODE", "1"));

            // The expected year is the one after the year in HEAD's DATE.
            Assert.Equal("Сумма на 2026 год", grid.MonoGrid.Columns["sum_y02"].Header.Caption);
        }

        // UserPrompt: the first button goes on to the next step; another one ends the macro there.
        [Fact]
        public void UserPromptEndsTheMacroUnlessTheFirstButtonIsChosen()
        {
            var chooser = new AnsweringChooseBox();
            // The stub stays installed until the finally block clears it.
            ChooseBox.InitChooseBox(chooser);
            try
            {
                var runs = NextStepRuns;
                chooser.Answer = 1;
                // Answer 1 is the first button, "Да", so the macro goes on and NextStep runs once.
                BudgetMacros.UserPrompt.Execute(Macro(null, "X_MSG", "Продолжить?", "X_BUTTONS", "Да,Нет"));
                chooser.Answer = 2;
                var declined = Macro(null, "X_MSG", "Продолжить?", "X_BUTTONS", "Да,Нет");
                // Answer 2 picks "Нет": NextStep does not run and the sequence is marked
                // completed.
                BudgetMacros.UserPrompt.Execute(declined);

                // Counting from the value read before, only the first macro ran the next step.
                Assert.Equal(runs + 1, NextStepRuns);
                Assert.True(declined.IsCompleted);
            }
            finally
            {
                // Passing null takes the stub out again, so later tests do not get it.
                ChooseBox.InitChooseBox(null);
            }
        }
    }
}
