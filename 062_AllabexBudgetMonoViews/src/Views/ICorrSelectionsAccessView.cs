using System;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The users' access to a correspondent selection (CorrSelectionsAccessIdentifier).
    /// </summary>
    public interface ICorrSelectionsAccessView : IBaseView
    {
        /// <summary>The access of the users has been set.</summary>
        event EventHandler<CorrSelectionsAccessEventArgs> UsersAccessSet;
    }
}
