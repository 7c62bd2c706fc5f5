using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form of a budget account (account, correspondent account, recipient).
    /// </summary>
    public interface IBudgetAccountView : IBaseView
    {
        /// <summary>The account was entered and checked; the form closes after it.</summary>
        event ViewEventHandler<IBudgetAccountView, ViewEventArgs> SetBudgetAccount;
    }
}
