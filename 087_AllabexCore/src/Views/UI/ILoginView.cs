using Allabex.Core.DomainControllers;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The login screen of a desktop application.
    /// </summary>
    public interface ILoginView
    {
        /// <summary>
        /// The presenter that connects with what the user entered.
        /// </summary>
        LoginPresenter Presenter { get; set; }

        /// <summary>
        /// Shows the screen until the user has logged in (true) or given up (false).
        /// </summary>
        bool ShowLogin();
    }
}
