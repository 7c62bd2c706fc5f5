using System;
using Allabex.Budget.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The list of correspondent selections, from which the users' access to a selection and the
    /// restriction of its list are set up.
    /// </summary>
    public interface ICorrSelectionsView : IBaseView
    {
        /// <summary>The users' access to the selection is to be set up.</summary>
        event EventHandler<CorrSelectionsEventArgs> UsersAccessCall;

        /// <summary>The restriction of the selection's list is to be set up.</summary>
        event EventHandler<CorrSelectionsEventArgs> SelectionsCall;
    }
}
