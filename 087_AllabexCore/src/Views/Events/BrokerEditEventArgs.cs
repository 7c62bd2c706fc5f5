using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user edits the broker (message server) settings from the activation view.
    /// </summary>
    public class BrokerEditEventArgs : EventArgs
    {
    }
}
