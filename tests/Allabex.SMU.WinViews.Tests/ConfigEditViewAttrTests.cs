/*
 * Tests the SMU.ConfigEditViewAttr macro step and LogicalAnalizer.ParseConditionEx against
 * document data with a HEAD table (kind 2, status Проект) and a LINES table with sums 5 and 12.
 * Each test text box carries a condition and two property sets in its schema attributes. The
 * macro's arguments name which attributes hold the condition, the set for a met condition, the set
 * for an unmet one and, optionally, the conditional sets. Tasks are registered from the SMU
 * assembly before each macro is prepared, and the form is drawn with its data before the step runs
 * on it.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.DomainControllers.Utils;
using Allabex.SMU.WinViews.Tasks;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.SMU.WinViews.Tests
{
    public class ConfigEditViewAttrTests
    {
        /// <summary>
        /// In conditions, tables are addressed by position: HEAD is table 1 and LINES is table 2.
        /// </summary>
        private static DataSet Data()
        {
            var header = new DataTable("HEAD");
            header.Columns.Add("kind", typeof(int));
            header.Columns.Add("status");
            header.Rows.Add(2, "Проект");
            var lines = new DataTable("LINES");
            lines.Columns.Add("sum", typeof(decimal));
            lines.Rows.Add(5m);
            lines.Rows.Add(12m);
            var data = new DataSet();
            data.Tables.Add(header);
            data.Tables.Add(lines);
            return data;
        }

        /// <summary>
        /// ATTR1 holds the set for a met condition (hide, mask ###) and ATTR0 the set for an unmet
        /// one (disable); AltVisible starts true so that hiding can be seen.
        /// </summary>
        private static KSTextBox2 TextBox(string code, string condition)
        {
            var schema = new ControlSchema2 { ObjectCode = code, Name = code };
            schema.Attributes["COND"] = condition;
            schema.Attributes["ATTR1"] = "<ctrl><prop name=\"visible\" value=\"false\" /><prop name=\"format\" value=\"###\" /></ctrl>";
            schema.Attributes["ATTR0"] = "<ctrl><prop name=\"enabled\" value=\"false\" /></ctrl>";
            return new KSTextBox2 { Schema = schema, AltVisible = true };
        }

        // Run as a step on the document form: each control gets the attribute set its condition picks.
        [Fact]
        public void ConfigEditViewAttrAppliesTheSetTheConditionPicks()
        {
            // Each test registers the tasks itself, so none depends on another having run first.
            TaskProvider.RegisterTasks(typeof(ConfigEditViewAttr).Assembly);
            // Kind is 2 and status is Проект, so this condition is met and the box should get
            // ATTR1.
            var met = TextBox("Met", "{1.kind}=2 and '{1.status}'='Проект'");
            // Kind is 2, so {1.kind}!=2 is unmet and the box should get ATTR0.
            var unmet = TextBox("Unmet", "{1.kind}!=2");
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = Data() }, View = view };
                view.KSControls.Add(met);
                view.KSControls.Add(unmet);
                view.Draw(null);
                var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.ConfigEditViewAttr", new Dictionary<string, object>
                {
                    { "X_CONDEXPRATTRNAME", "COND" }, { "X_ATTR1NAME", "ATTR1" }, { "X_ATTR0NAME", "ATTR0" }, { "X_CFGATTRSNAME", "CFG" }
                }));
                macro.DocumentOutcomeInfo = view.OutcomeInfo;
                MacroFunctionsManager2.ExecuteNextStep(null, macro);

                // The met box got ATTR1 only: it is hidden and masked but still enabled.
                Assert.False(met.AltVisible);
                Assert.Equal("###", met.InputMask);
                Assert.True(met.Enabled);
                // The unmet box got ATTR0 only: it is still visible but disabled.
                Assert.True(unmet.AltVisible);
                Assert.False(unmet.Enabled);
            }
        }

        // Without the optional X_CFGATTRSNAME argument the condition still picks each control's set.
        [Fact]
        public void ConfigEditViewAttrRunsWithoutTheConditionalSetsArgument()
        {
            TaskProvider.RegisterTasks(typeof(ConfigEditViewAttr).Assembly);
            var met = TextBox("Met", "{1.kind}=2");
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = Data() }, View = view };
                view.KSControls.Add(met);
                view.Draw(null);
                var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.ConfigEditViewAttr", new Dictionary<string, object>
                {
                    { "X_CONDEXPRATTRNAME", "COND" }, { "X_ATTR1NAME", "ATTR1" }, { "X_ATTR0NAME", "ATTR0" }
                }));
                macro.DocumentOutcomeInfo = view.OutcomeInfo;
                MacroFunctionsManager2.ExecuteNextStep(null, macro);

                // The box is hidden, which shows ATTR1 was applied even though no CFG argument was
                // given.
                Assert.False(met.AltVisible);
            }
        }

        // The control's conditional sets (written in any case) are applied before its own condition.
        [Fact]
        public void ConfigEditViewAttrAppliesTheConditionalSetsOfTheControl()
        {
            TaskProvider.RegisterTasks(typeof(ConfigEditViewAttr).Assembly);
            var box = TextBox("Box", "{1.kind}=2");
            // The conditional set's condition {1.kind}=3 is false for kind 2, so its CfgAttr0 part
            // applies and disables the box, while CfgAttr1, which would hide it, does not.
            box.Schema.Attributes["CFG"] = "<cfgattrs><cfgattr condexpr=\"{1.kind}=3\"><CfgAttr1><ctrl><prop name=\"visible\" value=\"false\" /></ctrl></CfgAttr1>" +
                "<CfgAttr0><ctrl><prop name=\"enabled\" value=\"false\" /></ctrl></CfgAttr0></cfgattr></cfgattrs>";
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = Data() }, View = view };
                view.KSControls.Add(box);
                view.Draw(null);
                // The ATTR arguments name NONE, an attribute the box lacks, so the enabled and
                // visible states asserted below come from the CFG attribute alone.
                var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.ConfigEditViewAttr", new Dictionary<string, object>
                {
                    { "X_CONDEXPRATTRNAME", "COND" }, { "X_ATTR1NAME", "NONE" }, { "X_ATTR0NAME", "NONE" }, { "X_CFGATTRSNAME", "CFG" }
                }));
                macro.DocumentOutcomeInfo = view.OutcomeInfo;
                MacroFunctionsManager2.ExecuteNextStep(null, macro);

                Assert.False(box.Enabled);
                Assert.True(box.AltVisible);
            }
        }

        // Table 1 is read in row 0, the others in the macro's row; a field the document lacks gives -1.
        [Theory]
        [InlineData("{2.sum} > 9", 1, 1)]
        [InlineData("({1.kind} = 1 or {1.kind} = 3) and '{status}' <> ''", 0, 0)]
        [InlineData("{1.missing} = 1", 0, -1)]
        public void ParseConditionExChecksTheDocumentData(string condition, int dataIndex, int expected)
        {
            // An empty function list: only the document data and DataIndex matter to
            // ParseConditionEx.
            var macro = new MacroSequence(null, new Functions { Items = new FunctionsFunction[0] });
            macro.DocumentOutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = Data() } };
            macro.DataIndex = dataIndex;
            // In the first case DataIndex 1 picks LINES row 1, where the sum is 12 > 9, giving 1;
            // row 0 would have given 5. The second gives 0 because kind is 2, neither 1 nor 3.
            Assert.Equal(expected, LogicalAnalizer.ParseConditionEx(condition, macro));
        }
    }
}
