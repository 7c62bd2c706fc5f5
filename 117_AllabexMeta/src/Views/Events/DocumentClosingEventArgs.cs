using System;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// A document form is being closed: the document, and what the handlers decide (see
    /// <see cref="DocumentClosingResult"/>).
    /// </summary>
    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(DocumentOutcomeInfo outcomeInfo)
        {
            OutcomeInfo = outcomeInfo;
        }

        public DocumentOutcomeInfo OutcomeInfo { get; private set; }

        public DocumentClosingResult ClosingResult { get; set; }
    }
}
