/*
 * Connects a news view to its model. Edits to the set of actual news go straight to the model on
 * the calling thread. A request for an attached file's data runs the model's file fetch as a
 * background command with a progress caption. When that finishes, the view is told which news link
 * and file link were handled, along with the action it supplied.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class NewsPresenter : BaseSvodSimplePresenter<INewsView, NewsModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.ActualNewsChanged += View_ActualNewsChanged;
            View.AttachedFileDataRequested += View_AttachedFileDataRequested;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Handlers are removed before the base cleanup, the reverse of the order used when
            // subscribing.
            View.ActualNewsChanged -= View_ActualNewsChanged;
            View.AttachedFileDataRequested -= View_AttachedFileDataRequested;

            base.UnsubscribeFromViewEvents();
        }

        private void View_ActualNewsChanged(INewsView sender, ActualNewsChangedEventArgs args)
        {
            SimpleModel.SetActualNews(args.Changes);
        }

        private void View_AttachedFileDataRequested(INewsView sender, AttachedFileDataRequestedEventArgs args)
        {
            // The fetched data becomes the command's result and is not passed on here; the
            // completion callback gives the view only the two links and the requested action.
            BeginBackgroundCommand(
                "Загрузка файла...",
                new BackgroundHandlerInViewContextBuilder(
                        (BackgroundCommand)((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                                {
                                                    result = SimpleModel.GetFileData(
                                                        args.NewsLink,
                                                        args.FileLink);

                                                    return true;
                                                }))
                    .OnCompleted((sender1, e1) => View.OnAttachedFileDataLoaded(args.NewsLink, args.FileLink, args.Action)));
        }
    }
}
