/*
 * Drives the reminder receivers area. LOAD_ENTITY opens a user list in a container from the view
 * and hooks that list's view once it opens. A DOUBLE_CLICK on a user then opens a
 * ReminderBoxPresenter for that user's received reminders. LOAD_ENTITY2 opens a
 * ReminderBoxPresenter for reminders created by the current user from SystemSettings. Both
 * reminder-box opens route OutcomeOpened to messageUserPresenter_OutcomeOpened. Either load event
 * is ignored when its visibility flag is false.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.Utils;
using Allabex.Core.Configuration;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownEntityID("REMINDER_RECEIVERS")]
    [KnownViewType(typeof(IReminderReceiversView))]
    public class ReminderReceiversPresenter : Presenter
    {
        public ReminderReceiversPresenter(string entityID) : base(entityID) { }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "LOAD_ENTITY":
                    var context = (IHostContainer)((ViewEventArgs<object[]>)e).Data[0];
                    // Data[1] is a visibility flag; when it is false, the whole load is skipped
                    // and no presenter is resolved.
                    var isVisibile = (bool)((ViewEventArgs<object[]>)e).Data[1];

                    if (true != isVisibile)
                    {
                        return;
                    }

                    // The user list gets the host context at resolve time and, unlike the
                    // reminder-box presenters below, is not disposed in this method.
                    var uPresenter = this.ResolveSimplePresenter<UserListPresenter>(new HostContainerContext(context));
                    // Unsubscribing first means repeated LOAD_ENTITY events do not stack handlers
                    // on the same presenter.
                    uPresenter.OutcomeOpened -= userPresenter_OutcomeOpened;
                    uPresenter.OutcomeOpened += userPresenter_OutcomeOpened;
                    uPresenter.BeginOpen(new MessageViewState());
                    break;
                case "LOAD_ENTITY2":
                    var isVisibile2 = (bool)((ViewEventArgs<object[]>)e).Data[1];

                    if (true != isVisibile2)
                    {
                        return;
                    }

                    using (var presenter = this.ResolvePresenter<ReminderBoxPresenter>())
                    {
                        presenter.OutcomeOpened -= messageUserPresenter_OutcomeOpened;
                        presenter.OutcomeOpened += messageUserPresenter_OutcomeOpened;
                        // Created-type reminders are filtered by the signed-in user's name rather
                        // than by a link.
                        presenter.BeginOpen(new ReminderBoxIdentifier()
                        {
                            ReminderType = ReminderType.Created,
                            Name = SystemSettings.Instance.UserName
                        });       
                    }
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The sender is the UserListPresenter itself. Its view's CallHandler gets
        /// userView_CallHandler exactly once, even if the outcome opens again.
        /// </summary>
        private void userPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            ((UserListPresenter)sender).View.CallHandler -= userView_CallHandler;
            ((UserListPresenter)sender).View.CallHandler += userView_CallHandler;
        }

        private void userView_CallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "DOUBLE_CLICK":
                    using (var presenter = this.ResolvePresenter<ReminderBoxPresenter>())
                    {
                        presenter.OutcomeOpened -= messageUserPresenter_OutcomeOpened;
                        presenter.OutcomeOpened += messageUserPresenter_OutcomeOpened;
                        // Expected payload from the user list: [0] is the user link as int, [1] is
                        // the user name as string. Any other event from that view is ignored.
                        presenter.BeginOpen(new ReminderBoxIdentifier() {
                            ReminderType = ReminderType.Receiver,
                            ParentLink = (int)((ViewEventArgs<object[]>)e).Data[0],
                            Name = (string)((ViewEventArgs<object[]>)e).Data[1]
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// Static because it needs only the sender. It passes the opened outcome to
        /// DisableOpenedMessages on the reminder-box presenter that raised the event.
        /// </summary>
        private static void messageUserPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            var presenter = (ReminderBoxPresenter)sender;
            presenter.DisableOpenedMessages(eventargs.OutcomeInfo);
        }
    }
}
