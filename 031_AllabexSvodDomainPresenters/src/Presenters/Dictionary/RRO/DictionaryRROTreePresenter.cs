/*
 * Shows the RRO dictionary as a tree and handles two view requests. On GetTree it rebuilds the
 * model's tree for the selected history link in a background command, then tells the view to
 * refresh while keeping the edit state it had. On Export it opens the shared dictionary export
 * presenter in a new tab for the links and date that the view supplies. Both handlers are attached
 * after the base subscriptions and detached before the base unsubscribes.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Core.Views.Events;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO
{
    public class DictionaryRROTreePresenter : BaseSvodSimplePresenter<IDictionaryRROTreeView, DictionaryRROTreeModel>
    {
        #region [ Other Overrided Methods ]
        
        #region [ SubscribeToViewEvents ]

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.GetTree += this.View_GetTree;
            View.Export += this.View_Export;
        }
        #endregion
        #region [ UnsubscribeFromViewEvents ]

        public override void UnsubscribeFromViewEvents()
        {
            View.GetTree -= this.View_GetTree;
            View.Export -= this.View_Export;

            base.UnsubscribeFromViewEvents();
        }
        #endregion
        #endregion

        #region [ Events ]
        
        #region [ View_GetTree ]

        /// <summary>
        /// The worker captures changes and the completion callback reapplies it, so after the
        /// rebuild the view's edit flag equals the value read when the work started.
        /// </summary>
        private void View_GetTree(IDictionaryRROTreeView sender, System.EventArgs args)
        {
            bool changes = false;

            BeginBackgroundCommand(@"Получение дерева...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                                                  {
                                                      result = null;

                                                      changes = View.HaveChanges;

                                                      // The tree is built for
                                                      // SimpleModel.SelectedHistoryLink and stored on the
                                                      // model, replacing the previous tree.
                                                      SimpleModel.Tree = SimpleModel.GetTree(SimpleModel.SelectedHistoryLink);
                                                      
                                                      return true;
                                                  }, new object[0])
                                                  .OnCompleted(delegate(object s, CompleteState e)
                                                               {
                                                                   // The edit state is set before AfterGetTree, and
                                                                   // this callback runs whatever the completion state
                                                                   // is.
                                                                   View.SetEditState(changes);
                                                                   View.AfterGetTree();
                                                               }));
        }
        #endregion
        #region [ View_Export ]

        /// <summary>
        /// Item1 carries the row links and Item2 the date. The identifier is built from the model's
        /// entity ID, with the third constructor argument fixed to false. The export presenter is
        /// resolved against the same data source.
        /// </summary>
        private void View_Export(IDictionaryRROTreeView sender, Allabex.Core.Views.Events.ViewEventArgs<List<int>, DateTime> args)
        {
            var dictionaryRroExporterIdentifier =
                new DictionaryRROExportIdentifier(SimpleModel.EntityID.Value, args.Item2, false)
                {Links = args.Item1};

            DomainProvider.ResolvePresenter<BaseDictionaryExportPresenter2>(DataSource,
                                                       dictionaryRroExporterIdentifier,
                                                       new FrameContext(FrameType.Tab)).BeginOpen();
        }
        #endregion
        #endregion
    }
}
