using System;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// Change of the user's password (at login, or when it has expired).
    /// </summary>
    public interface IChangePasswordView : IView
    {
        event EventHandler<PasswordChangingEventArgs> PasswordChanging;

        ILoginView LoginView { get; set; }

        bool IsClosed { get; }

        /// <summary>
        /// Asks for a new password of at least <paramref name="minLength"/> characters, with
        /// <paramref name="message"/>; false when the user cancels.
        /// </summary>
        bool Draw(bool onLogin, int minLength, string message);

        void OnSuccess();

        void Abort();
    }
}
