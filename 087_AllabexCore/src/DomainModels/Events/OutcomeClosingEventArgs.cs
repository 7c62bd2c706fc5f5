using System;

namespace Allabex.Core.DomainModels.Events
{
    /// <summary>
    /// The view of a presenter's outcome is about to close.
    /// </summary>
    public class OutcomeClosingEventArgs : EventArgs
    {
    }
}
