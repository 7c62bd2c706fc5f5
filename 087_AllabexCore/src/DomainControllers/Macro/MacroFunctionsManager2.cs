using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Macro
{
    /// <summary>
    /// Runs macro sequences: each step calls the task named by its function with the sequence, after the
    /// function's parameters are put among the sequence's arguments; the task ends its step with
    /// <see cref="InvokeStepComplete(MacroSequence, object[])"/>, which runs the next step.
    /// </summary>
    public static class MacroFunctionsManager2
    {
        /// <summary>
        /// A call of the function (task) with the parameters; a value is kept as it is (ObjectValue) and as
        /// text (Value).
        /// </summary>
        public static FunctionsFunction PrepareFunction(string name, Dictionary<string, object> parameters)
        {
            var result = new List<FunctionsFunctionParam>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    result.Add(new FunctionsFunctionParam
                    {
                        Name = parameter.Key,
                        Type = parameter.Value == null ? null : parameter.Value.GetType().Name,
                        Value = parameter.Value == null ? null : Convert.ToString(parameter.Value, System.Globalization.CultureInfo.InvariantCulture),
                        ObjectValue = parameter.Value
                    });
                }
            }
            return new FunctionsFunction { Name = name, Param = result.ToArray() };
        }

        /// <summary>
        /// Runs the next step of the sequence; with no step left, the sequence is completed and its
        /// OnCompleteTaskName task (if any) is run with it.
        /// </summary>
        /// <summary>
        /// Runs the macro written as text: calls "Name(param='value', ...)" separated by ";", each
        /// a step, on the data source <paramref name="dataSource"/>.
        /// </summary>
        public static MacroSequence Execute(string macroText, Data.DataSource dataSource)
        {
            var functions = new List<FunctionsFunction>();
            foreach (System.Text.RegularExpressions.Match call in System.Text.RegularExpressions.Regex.Matches(macroText ?? string.Empty, @"[^;'()]+(\((?:[^'()]|'(?:[^'\\]|\\.)*')*\))?"))
            {
                if (string.IsNullOrWhiteSpace(call.Value))
                    continue;
                var e = new Plugins.BasePluginEventArgs(call.Value);
                functions.Add(PrepareFunction(e.TaskName, e.Parameters));
            }
            var macro = new MacroSequence(null, new Functions { Items = functions.ToArray() }) { DataSource = dataSource };
            ExecuteNextStep(null, macro);
            return macro;
        }

        public static void ExecuteNextStep(object sender, MacroSequence macro)
        {
            var function = macro.NextStep();
            macro.CurrentFunction = function;
            if (function == null)
            {
                macro.IsCompleted = true;
                if (!string.IsNullOrEmpty(macro.OnCompleteTaskName))
                    TaskProvider.Execute(macro.OnCompleteTaskName, macro);
                return;
            }

            if (function.Param != null)
            {
                foreach (var parameter in function.Param)
                {
                    if (parameter != null && !string.IsNullOrEmpty(parameter.Name))
                        macro.Arguments[parameter.Name] = parameter.ObjectValue ?? parameter.Value;
                }
            }

            TaskProvider.Execute(function.Name, macro);
        }

        /// <summary>
        /// Evaluates the condition (<see cref="Utils.MacroUtils.ParseCondition"/>) for the row
        /// <paramref name="index"/>: each "{N.column}" in it is first replaced by the column's value
        /// in that row of table N (1-based) of the macro's document (empty when there is none).
        /// 1: the condition holds, 0: it does not, -1: it cannot be parsed.
        /// </summary>
        public static int ParseCondition(string condition, int index, MacroSequence macro)
        {
            var outcome = macro == null || macro.DocumentOutcomeInfo == null ? null : macro.DocumentOutcomeInfo.Outcome as Data.RelationalOutcome;
            var data = outcome == null ? null : outcome.Data;
            var resolved = System.Text.RegularExpressions.Regex.Replace(condition ?? string.Empty, @"\{(\d+)\.([^{}]+)\}", match =>
                data == null ? string.Empty : Utils.MacroUtils.GetStringValue(data, index, match.Groups[1].Value + "." + match.Groups[2].Value.Trim()) ?? string.Empty);
            return Utils.MacroUtils.ParseCondition(resolved);
        }

        /// <summary>
        /// The sequence ends here: its remaining steps are skipped and its OnCompleteTaskName task
        /// (if any) is run with it.
        /// </summary>
        public static void InvokeTaskComplete(MacroSequence macro)
        {
            if (macro == null || macro.IsCompleted)
                return;
            macro.IsCompleted = true;
            if (!string.IsNullOrEmpty(macro.OnCompleteTaskName))
                TaskProvider.Execute(macro.OnCompleteTaskName, macro);
        }

        /// <summary>
        /// The current step of the sequence is done: its OnCompleteStepTaskName task (if any) runs, then the
        /// next step.
        /// </summary>
        public static void InvokeStepComplete(MacroSequence macro, params object[] results)
        {
            if (macro == null || macro.IsCompleted)
                return;
            if (!string.IsNullOrEmpty(macro.OnCompleteStepTaskName))
                TaskProvider.Execute(macro.OnCompleteStepTaskName, macro);
            ExecuteNextStep(null, macro);
        }
    }
}
