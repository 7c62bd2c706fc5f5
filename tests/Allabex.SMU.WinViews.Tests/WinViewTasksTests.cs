/*
 * Runs form tasks from the WinViewTasks assembly against a real DocumentEditView that holds KS
 * controls, then checks the controls' state. Form builds and draws the view, Schema gives each
 * control the code that the task parameters name it by, and Run wraps one task in a macro tied to
 * the form's outcome info and executes that step. The e-mail test instead calls
 * TaskProvider.Execute directly, with a macro that carries prepared control arguments.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.WinViews.Tasks;
using Allabex.SMU.WinViews.Utils;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.SMU.WinViews.Tests
{
    public class WinViewTasksTests
    {
        /// <summary>
        /// Registers every task in that assembly once, before any test runs, so names such as
        /// "SMU.SetMask" resolve.
        /// </summary>
        static WinViewTasksTests()
        {
            TaskProvider.RegisterTasks(typeof(WinViewTasks).Assembly);
        }

        // Runs the task as one step of a macro started on the document form, as the host does.
        private static MacroSequence Run(DocumentEditView view, string task, Dictionary<string, object> parameters = null)
        {
            // The parameters are the task's named inputs, such as X_CCONTROLCODE and X_CMASK; null
            // gives the task none.
            var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction(task, parameters));
            // The task reaches the form and its controls through this outcome info.
            macro.DocumentOutcomeInfo = view.OutcomeInfo;
            // Executes only the macro's next step, which here is its first and only one.
            MacroFunctionsManager2.ExecuteNextStep(null, macro);
            return macro;
        }

        private static DocumentEditView Form(params IKSControl[] controls)
        {
            var view = new DocumentEditView();
            // The outcome info points at the view and the view points at it, so a task holding the
            // outcome info can reach the view.
            var outcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome(), View = view };
            view.OutcomeInfo = outcomeInfo;
            foreach (var control in controls)
                view.KSControls.Add(control);
            // Drawn after every control is added and before any task runs.
            view.Draw(null);
            return view;
        }

        private static ControlSchema2 Schema(string code)
        {
            // The same code serves as both object code and name, so "Phone" or "Grid1" in the task
            // parameters names this control.
            return new ControlSchema2 { ObjectCode = code, Name = code };
        }

        [Fact]
        public void SetActiveTabMovesOffDisabledTab()
        {
            var tabs = new KSTabControl { Schema = Schema("Tabs") };
            var first = tabs.Tabs.Add("A", "A");
            var second = tabs.Tabs.Add("B", "B");
            using (var view = Form(tabs))
            {
                tabs.ActiveTab = first;
                // The active tab is disabled after it is selected; run with no parameters, the
                // task has to move to the only other tab, which is enabled.
                first.Enabled = false;
                Run(view, "SMU.SetActiveTab");
                Assert.Same(second, tabs.ActiveTab);
            }
        }

        [Fact]
        public void SetMaskSetsMaskOfTextBox()
        {
            var textBox = new KSTextBox2 { Schema = Schema("Phone") };
            using (var view = Form(textBox))
            {
                Run(view, "SMU.SetMask", new Dictionary<string, object> { { "X_CCONTROLCODE", "Phone" }, { "X_CMASK", "(###)###-####" } });
                Assert.Equal("(###)###-####", textBox.InputMask);
            }
        }

        // Listed tools are keyed with the grid alias; in mode 1 they are hidden as well as disabled, the
        // others are left alone; with no list every tool is disabled.
        [Fact]
        public void EnableGridToolbarDisablesListedOrAllTools()
        {
            var grid = new KSGrid2 { Schema = Schema("Grid1") };
            // A tool key is the grid code, an underscore and the tool name: "Grid1" and
            // "do_Refresh" give "Grid1_do_Refresh".
            var refresh = grid.ToolbarsManager.AddButtonTool("Grid1_do_Refresh", "Refresh", null);
            var filter = grid.ToolbarsManager.AddButtonTool("Grid1_do_Filter", "Filter", null);
            using (var view = Form(grid))
            {
                var macro = Run(view, "SMU.EnableGridToolbar", new Dictionary<string, object> { { "X_GRIDCODE", "Grid1" }, { "X_TOOLS", "do_Refresh" }, { "X_ENABLEVALUE", false }, { "X_MODE", 1 } });
                // The task completes the macro within the single step that Run executes.
                Assert.True(macro.IsCompleted);
                Assert.False(refresh.SharedProps.Enabled);
                Assert.False(refresh.SharedProps.Visible);
                Assert.True(filter.SharedProps.Enabled);

                // No X_TOOLS this time, and mode 2: Filter is disabled but stays visible.
                Run(view, "SMU.EnableGridToolbar", new Dictionary<string, object> { { "X_GRIDCODE", "Grid1" }, { "X_ENABLEVALUE", false }, { "X_MODE", 2 } });
                Assert.False(filter.SharedProps.Enabled);
                Assert.True(filter.SharedProps.Visible);
            }
        }

        // The documented list form "do_Refresh, do_Filter" has a space after each comma.
        [Fact]
        public void EnableGridToolbarFindsToolsListedWithSpacesAfterCommas()
        {
            var grid = new KSGrid2 { Schema = Schema("Grid1") };
            var refresh = grid.ToolbarsManager.AddButtonTool("Grid1_do_Refresh", "Refresh", null);
            var filter = grid.ToolbarsManager.AddButtonTool("Grid1_do_Filter", "Filter", null);
            using (var view = Form(grid))
            {
                Run(view, "SMU.EnableGridToolbar", new Dictionary<string, object> { { "X_GRIDCODE", "Grid1" }, { "X_TOOLS", "do_Refresh, do_Filter" }, { "X_ENABLEVALUE", false }, { "X_MODE", 2 } });
                // Both tools end disabled, so the name after the comma and space is matched as
                // well.
                Assert.False(refresh.SharedProps.Enabled);
                Assert.False(filter.SharedProps.Enabled);
            }
        }

        [Theory]
        [InlineData("user@example.org", ControlStatus.Standard)]
        [InlineData("not an address", ControlStatus.Error)]
        public void CheckEmailAddressMarksBadAddress(string text, ControlStatus status)
        {
            var textBox = new KSTextBox2 { Schema = Schema("Email") };
            using (var view = Form(textBox))
            {
                var arguments = new DictionaryArguments { ControlCode = "Email", ControlText = text, ControlSchema = textBox.Schema };
                // Invalid differs from both expected results, so the asserted status can only have
                // been written by the task.
                arguments.ControlStateInfo.Status = ControlStatus.Invalid;
                // The function list is empty; the macro exists only to carry ARGS to the task.
                var macro = new MacroSequence(null, new Functions { Items = new FunctionsFunction[0] });
                macro.Arguments["ARGS"] = arguments;
                // Called through TaskProvider with the form's outcome info, not through Run.
                TaskProvider.Execute("MSS.CheckEmailAddress", view.OutcomeInfo, macro);
                Assert.Equal(status, arguments.ControlStateInfo.Status);
            }
        }
    }
}
