/*
 * Presenter that answers the view's Export event by opening a universal dictionary export
 * presenter in a child form. The export identifier holds a single link, the model's DictionLink,
 * and the export uses the current data source. Opening is started with BeginOpen, and this
 * presenter does not wait for the result.
 */
#region

using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class DictionaryRRONpaTypePresenter : BaseSvodSimplePresenter<IDictionaryRRONpaTypeView, DictionaryRRONpaTypeModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.Export += View_Export;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.Export -= View_Export;
            base.UnsubscribeFromViewEvents();
        }

        private void View_Export(IDictionaryRRONpaTypeView sender, ViewEventArgs args)
        {
            DataSource source = DataSource;
            var identifier = new UniDictExportIdentifier { Links = new List<int> { SimpleModel.DictionLink } };
            // The export presenter is resolved with this presenter's data source, so the export
            // reads from the same connection as the dictionary.
            var presenter = DomainProvider.ResolvePresenter<UniDictExportPresenter>(source, identifier, new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.ChildForm));
            presenter.BeginOpen();
        }
    }
}
