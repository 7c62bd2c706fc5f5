using System;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// Change of the password of the database login, done by the database server.
    /// </summary>
    public interface IChangePasswordBySqlEngineView : IView
    {
        event EventHandler<PasswordChangingEventArgs> PasswordChanging;

        ILoginView LoginView { get; set; }

        void OnSuccess(string newPassword);

        void Abort();
    }
}
