using System;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The user asks to change the password to <see cref="NewPassword"/>.
    /// </summary>
    public class PasswordChangingEventArgs : EventArgs
    {
        public PasswordChangingEventArgs(bool onLogin, string newPassword)
        {
            OnLogin = onLogin;
            NewPassword = newPassword;
        }

        /// <summary>The change is asked for at login.</summary>
        public bool OnLogin { get; private set; }

        public string NewPassword { get; private set; }
    }
}
