using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Controller of a login form: connects with the settings the user entered.
    /// </summary>
    public abstract class LoginController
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
