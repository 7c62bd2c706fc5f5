using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The users' access to a correspondent selection has been set.
    /// </summary>
    public class CorrSelectionsAccessEventArgs : EventArgs
    {
    }
}
