using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user opens the vendor's activation portal with these credentials.
    /// </summary>
    public class ActivationPortalOpenEventArgs : EventArgs
    {
        public ActivationPortalOpenEventArgs(string address, string login, string password)
        {
            Address = address;
            Login = login;
            Password = password;
        }

        public string Address { get; private set; }

        public string Login { get; private set; }

        public string Password { get; private set; }
    }
}
