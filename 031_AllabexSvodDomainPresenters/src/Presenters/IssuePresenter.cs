/*
 * Presenter for the ISSUE_TRACKER entity: it answers the view's request for the issue list by
 * asking the current issue tracker for its reports, attaching that handler after the base
 * subscription and detaching it before the base cleanup.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Views;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Views.UI;
using Allabex.Core.Tracker;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    [KnownEntityID("ISSUE_TRACKER")]
    [KnownViewType(typeof(IIssueView))]
    public class IssuePresenter : Presenter<IIssueView>
    {
        public IssuePresenter(string entityID)
            : base(entityID)
        {

        }

        public override void OnSubscribeViewEvents(IIssueView view)
        {
            base.OnSubscribeViewEvents(view);
            view.GetIssuesList += OnGetIssuesList;
        }

        public override void UnsubscribeFromViewEvents(IView view)
        {
            ((IIssueView)view).GetIssuesList -= OnGetIssuesList;
            base.UnsubscribeFromViewEvents(view);
        }

        public void OnGetIssuesList(IIssueView sender, GetIssuesListEventArgs args)
        {
            // A fresh default ListPagingOptions is passed, so nothing from the view narrows the
            // query; the result is returned through args.Result.
            args.Result = IssueTracker.Current.GetReports(new ListPagingOptions());
        }
    }
}
