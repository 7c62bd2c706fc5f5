using System;
using System.Threading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// The change of the user's password: the view asks for the new password, the presenter changes it through
    /// <see cref="ChangePasswordModel"/> in the background and tells the view when it is done.
    /// </summary>
    public class ChangePasswordPresenter : SimplePresenter<IChangePasswordView, ChangePasswordModel>
    {
        /// <summary>The model of the change.</summary>
        public ChangePasswordModel ChangePasswordModel
        {
            get { return SimpleModel; }
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.PasswordChanging += View_PasswordChanging;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.PasswordChanging -= View_PasswordChanging;
            base.UnsubscribeFromViewEvents();
        }

        private void View_PasswordChanging(object sender, PasswordChangingEventArgs e)
        {
            ChangePasswordModel.NewPassword = e.NewPassword;
            ChangePassword();
        }

        /// <summary>Changes the password (unless it is the one in use) and tells the view once it is changed.</summary>
        public virtual void ChangePassword()
        {
            BeginBackgroundCommandWithOutAsync("Смена пароля...", (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    if (!ChangePasswordModel.EqualsPasswords())
                        ChangePasswordModel.UpdateUserPassword();
                    return true;
                })
                .OnCompleted((object s, CompleteState state) =>
                {
                    if (state == CompleteState.Success)
                        View.OnSuccess();
                });
        }

        /// <summary>
        /// Starts <paramref name="command"/> in the presenter's view context, showing <paramref name="title"/>, once the
        /// caller has set up the builder given back (its completion and failure handlers): the start is posted to the
        /// caller's synchronization context (without one, it starts at once).
        /// </summary>
        protected BghInViewContextBuilder BeginBackgroundCommandWithOutAsync(string title, BackgroundCommand command)
        {
            var builder = BghInViewContextBuilder.FromBackgroundCommand(command);
            var context = SynchronizationContext.Current;
            if (context != null)
                context.Post(state => BeginBackgroundCommand(title, builder), null);
            else
                BeginBackgroundCommand(title, builder);
            return builder;
        }
    }
}
