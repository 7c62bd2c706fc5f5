/*
 * Presents the list of schemas and turns the view's commands into actions. Create, copy and edit
 * each resolve an EdsSchemaPresenter with a differently built identifier and open it. Delete goes
 * through the model and then reloads, while refresh only reloads. The static Reload lets other
 * code, such as EdsSchemaPresenter after a save, refresh this list, and OnReloaded pushes the new
 * data into the view before the base handling runs.
 */
using Allabex.Core.Abstract;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Services;
using Allabex.Svod.Exceptions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class EdsSchemaListPresenter : BaseSvodSimplePresenter<IEdsSchemaListView, EdsSchemaListModel>
    {
        #region Overrides of DomainEventsEnablingPresenter

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.CreateSchema += new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, Core.Views.Events.ViewEventArgs>(listView_CreateSchema);
            this.View.EditSchema += new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, EditSchemaEventArgs>(listView_EditSchema);
            this.View.RefreshList += new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, Core.Views.Events.ViewEventArgs>(listView_RefreshList);
            this.View.DeleteSchema += new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, DeleteSchemaEventArgs>(listView_DeleteSchema);
            this.View.CopySchema += new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, CopySchemaEventArgs>(listView_CopySchema);
        }

        public override void UnsubscribeFromViewEvents()
        {
            this.View.CreateSchema -= new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, Core.Views.Events.ViewEventArgs>(listView_CreateSchema);
            this.View.EditSchema -= new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, EditSchemaEventArgs>(listView_EditSchema);
            this.View.RefreshList -= new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, Core.Views.Events.ViewEventArgs>(listView_RefreshList);
            this.View.DeleteSchema -= new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, DeleteSchemaEventArgs>(listView_DeleteSchema);
            this.View.CopySchema -= new Core.Views.Events.ViewEventHandler<IEdsSchemaListView, CopySchemaEventArgs>(listView_CopySchema);
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Event handlers

        private void listView_CreateSchema(IEdsSchemaListView sender, Core.Views.Events.ViewEventArgs args)
        {
            // A new schema is opened with the link from SvodConstants.GetFakeLink() instead of an
            // existing schema's link; CopySchema is false.
            EdsSchemaPresenter presenter = this.ResolveSimplePresenter<EdsSchemaPresenter>(new EdsSchemaIdentifier { SchemaLink = SvodConstants.GetFakeLink(), CopySchema = false});
            presenter.BeginOpen();
        }

        private void listView_CopySchema(IEdsSchemaListView sender, CopySchemaEventArgs args)
        {
            // Copy and edit both pass the selected schema's link. Only the CopySchema flag
            // differs: it is true here and false in listView_EditSchema.
            EdsSchemaPresenter presenter = this.ResolveSimplePresenter<EdsSchemaPresenter>(new EdsSchemaIdentifier { SchemaLink = args.LinkEdsSchema, CopySchema = true});
            presenter.BeginOpen();
        }

        private void listView_EditSchema(IEdsSchemaListView sender, EditSchemaEventArgs args)
        {
            EdsSchemaPresenter presenter = this.ResolveSimplePresenter<EdsSchemaPresenter>(new EdsSchemaIdentifier { SchemaLink = args.LinkEdsSchema, CopySchema = false });
            presenter.BeginOpen();
        }

        private void listView_RefreshList(IEdsSchemaListView sender, Core.Views.Events.ViewEventArgs args)
        {
            BeginReload();
        }

        void listView_DeleteSchema(IEdsSchemaListView sender, DeleteSchemaEventArgs args)
        {
            // The deletion call is made synchronously and can cover several links; the reload is
            // requested only after it returns.
            SimpleModel.DeleteSchema(args.SchemaLinks);
            BeginReload();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Resolves the list presenter from the data source alone, with no identifier or frame
        /// context, and starts a reload on it.
        /// </summary>
        public static void Reload(DataSource dataSource)
        {
            EdsSchemaListPresenter presenter = DomainProvider.ResolvePresenter<EdsSchemaListPresenter>(dataSource);
            presenter.BeginReload();
        }

        #endregion

        #region Overrides of DomainEventsEnablingPresenter

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // The view is refreshed before the base handler so that it already reflects the
            // reloaded model.
            View.ReloadData();
            base.OnReloaded(sender, args);
        }

        #endregion
    }
}
