using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainControllers.Models
{
    /// <summary>
    /// The model of the login: connects with the settings the user entered and checks the user
    /// may work with the application.
    /// </summary>
    public abstract class LoginModel
    {
        /// <summary>
        /// Connects in the background; false when the login was cancelled, an exception when it
        /// failed.
        /// </summary>
        public bool Connect(IBackgroundHandler bghandler)
        {
            return TryConnect(bghandler);
        }

        protected abstract bool TryConnect(IBackgroundHandler bghandler);
    }
}
