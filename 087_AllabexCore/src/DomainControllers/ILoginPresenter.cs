namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// A presenter of the login screen.
    /// </summary>
    public interface ILoginPresenter
    {
        /// <summary>
        /// Checks for updates of the application from the login screen; null when there is none.
        /// </summary>
        object AppUpdateProxy { get; set; }

        /// <summary>
        /// Shows the login screen; true once the user has logged in.
        /// </summary>
        bool Login();
    }
}
