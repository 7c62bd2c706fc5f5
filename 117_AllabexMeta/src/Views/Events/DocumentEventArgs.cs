using System;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// An action on the document of a form (checking it, saving it).
    /// </summary>
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(DocumentOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        public DocumentOutcomeInfo OutcomeInfo { get; private set; }
    }
}
