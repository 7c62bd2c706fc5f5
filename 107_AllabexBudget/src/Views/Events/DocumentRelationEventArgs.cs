using System.Collections.Generic;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Events;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// A command of the document relations view: the task to run, the view's outcome, and the document it
    /// acts on (object code and link) or the values of the chosen documents.
    /// </summary>
    public class DocumentRelationEventArgs : ToolbarEventArgs
    {
        public DocumentRelationEventArgs(string pluginName, IOutcomeInfo outcomeInfo)
            : base(pluginName, null)
        {
            OutcomeInfo = outcomeInfo;
        }

        public IOutcomeInfo OutcomeInfo { get; private set; }

        public string ObjectCode { get; set; }

        public string DocLink { get; set; }

        /// <summary>Values of the chosen documents, one array per document.</summary>
        public List<string[]> Values { get; set; }
    }
}
