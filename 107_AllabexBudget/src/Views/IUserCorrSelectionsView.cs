using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The correspondent filters of a user.
    /// </summary>
    public interface IUserCorrSelectionsView : IBaseView
    {
        /// <summary>The filters were saved (or not): the view updates its state.</summary>
        void OnOutcomeSaved(bool success);
    }
}
