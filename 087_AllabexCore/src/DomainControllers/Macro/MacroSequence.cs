using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.DomainControllers.Macro
{
    /// <summary>
    /// A macro being run: the functions (tasks) it still has to call, one step after another, and the
    /// arguments the steps share (the parameters of the current function among them).
    /// </summary>
    public class MacroSequence
    {
        private readonly Queue<FunctionsFunction> m_steps = new Queue<FunctionsFunction>();

        public MacroSequence(FunctionsFunction function)
            : this(null, function == null ? null : new Functions { Items = new[] { function } })
        {
        }

        public MacroSequence(Functions functions)
            : this(null, functions)
        {
        }

        /// <param name="owner">What started the macro (may be null).</param>
        /// <param name="functions">The functions to call, in order.</param>
        public MacroSequence(object owner, Functions functions)
        {
            Owner = owner;
            Arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (functions != null && functions.Items != null)
            {
                foreach (var function in functions.Items)
                {
                    if (function != null)
                        m_steps.Enqueue(function);
                }
            }
        }

        public object Owner { get; private set; }

        /// <summary>The object whose tasks the macro may call (a view or presenter).</summary>
        public object TaskHolder { get; set; }

        /// <summary>The arguments the steps share, by name (in any case).</summary>
        public Dictionary<string, object> Arguments { get; private set; }

        public DataSource DataSource { get; set; }

        /// <summary>The function of the step that runs now; null before the first and after the last.</summary>
        public FunctionsFunction CurrentFunction { get; internal set; }

        /// <summary>Index of the data row the macro works on.</summary>
        public int DataIndex { get; set; }

        public bool DoNotAnimate { get; set; }

        /// <summary>Task run when the whole sequence has been run.</summary>
        public string OnCompleteTaskName { get; set; }

        /// <summary>Task run after each step.</summary>
        public string OnCompleteStepTaskName { get; set; }

        /// <summary>The sequence has run all its steps.</summary>
        public bool IsCompleted { get; internal set; }

        /// <summary>Name of the argument that holds the outcome info of the view.</summary>
        public string OutcomeInfoKey
        {
            get { return MacroSequenceArguments.OutcomeInfo; }
        }

        /// <summary>What the view that runs the macro shows; null when it was not given.</summary>
        public IOutcomeInfo DocumentOutcomeInfo
        {
            get { return TryGetArgument(OutcomeInfoKey) as IOutcomeInfo; }
            set { Arguments[OutcomeInfoKey] = value; }
        }

        internal int StepsLeft
        {
            get { return m_steps.Count; }
        }

        internal FunctionsFunction NextStep()
        {
            return m_steps.Count > 0 ? m_steps.Dequeue() : null;
        }

        /// <summary>The argument of the name; null when there is none.</summary>
        public object TryGetArgument(string name)
        {
            object value;
            return Arguments.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>The argument of the name as text; null when there is none.</summary>
        public string TryGetStringArgument(string name)
        {
            var value = TryGetArgument(name);
            return value == null || value is DBNull ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Drops the arguments of the names (the parameters a step used), so the next step does not see them.</summary>
        public void ClearMacroArguments(params string[] names)
        {
            foreach (var name in names)
                Arguments.Remove(name);
        }

        /// <summary>Drops the arguments the current step was given (its function's parameters).</summary>
        public void ClearMacroArguments()
        {
            if (CurrentFunction != null && CurrentFunction.Param != null)
            {
                foreach (var parameter in CurrentFunction.Param)
                    Arguments.Remove(parameter.Name);
            }
        }

        /// <summary>The current step is done: the next one runs.</summary>
        public void InvokeStepComplete()
        {
            MacroFunctionsManager2.InvokeStepComplete(this);
        }
    }
}
