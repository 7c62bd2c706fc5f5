using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.DomainModels.MacroSystem
{
    /// <summary>
    /// A macro run on a document's model: the arguments its steps share (by name, in any case) and the
    /// tasks run when it completes or fails (the failed one gets the macro and the error).
    /// </summary>
    public class MacroSequence
    {
        public MacroSequence(IBaseModel documentModel)
        {
            DocumentModel = documentModel;
            Arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The model of the document the macro works on; null when it runs without one.</summary>
        public IBaseModel DocumentModel { get; private set; }

        public Dictionary<string, object> Arguments { get; private set; }

        /// <summary>The data source the macro works on.</summary>
        public Allabex.Core.Data.DataSource DataSource { get; set; }

        /// <summary>What the view that runs the macro shows; null when it was not given.</summary>
        public IOutcomeInfo DocumentOutcomeInfo { get; set; }

        /// <summary>The class of the presenter whose view runs the macro.</summary>
        public Type PresenterType { get; set; }

        /// <summary>The entity of the presenter whose view runs the macro.</summary>
        public Allabex.Core.Identifiers.EntityIdentifier EntityID { get; set; }

        /// <summary>Task run when the whole sequence has been run.</summary>
        public string OnCompleteTaskName { get; set; }

        /// <summary>Task run when a step fails.</summary>
        public string OnFailedTaskName { get; set; }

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

        /// <summary>The argument of the name as a number; 0 when there is none.</summary>
        public int TryGetIntArgument(string name)
        {
            var value = TryGetArgument(name);
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
