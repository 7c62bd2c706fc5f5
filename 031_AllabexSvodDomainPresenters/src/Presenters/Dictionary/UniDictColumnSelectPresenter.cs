/*
 * Loads the column list of a chosen dictionary for a column-selection view. The presenter is built
 * from an entity ID and subscribes to the view's LoadDictionaryColumns event. The handler reads
 * the outcome info and dictionary link from the event and runs the column load as a background
 * command tied to that outcome. The load runs on a model resolved from the presenter's Model. On
 * completion the presenter tells the raising view which dictionary's columns were loaded.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    [KnownViewType(typeof(IUniDictColumnSelectView))]
    [KnownModelType(typeof(UniDictColumnSelectModel))]
	public class UniDictColumnSelectPresenter
        : BaseSvodPresenter
	{
	    /// <summary>
	    /// A new model of the choice over the presenter's data source (the presenter's own Model is the outcomes it shows).
	    /// </summary>
	    private UniDictColumnSelectModel UniDictColumnSelectModel { get { return Model.ResolveModel<UniDictColumnSelectModel>(); } }

	    public UniDictColumnSelectPresenter(string entityID)
            : base(entityID)
	    {
	    }

	    public override void SubscribeToViewEvents(IView view)
        {
            base.SubscribeToViewEvents(view);

            // The view must be an IUniDictColumnSelectView; the direct cast throws for any other
            // view.
            IUniDictColumnSelectView selectView = (IUniDictColumnSelectView)view;

            selectView.LoadDictionaryColumns += selectView_LoadDictionaryColumns;
        }

	    public override void UnsubscribeFromViewEvents(IView view)
        {
            IUniDictColumnSelectView selectView = (IUniDictColumnSelectView)view;

            selectView.LoadDictionaryColumns -= selectView_LoadDictionaryColumns;

            base.UnsubscribeFromViewEvents(view);
        }

	    private void selectView_LoadDictionaryColumns(IUniDictColumnSelectView sender, LoadDictionaryColumnsEventArgs args)
        {
            // The outcome info must be a UniDictColumnSelectInfo. Both values are copied into
            // locals so the background and completion delegates capture them rather than the event
            // arguments.
            UniDictColumnSelectInfo outcomeInfo = (UniDictColumnSelectInfo)args.OutcomeInfo;
            int dictionLink = args.DictionLink;

            BeginBackgroundCommandOutcome(outcomeInfo, "Загрузка спсика колонок справочника...",
                new BackgroundHandlerInViewContextBuilder(
                delegate(IBackgroundHandler handler, out object result, object[] args2)
                {
                    result = null;
                    UniDictColumnSelectModel.LoadDictionaryColumns(outcomeInfo, dictionLink);
                    return true;
                }).OnCompleted(delegate(object sender2, CompleteState e2)
                {
                    // Reports back to the view that raised the event, passing the same link the
                    // columns were loaded for.
                    sender.AfterLoadDictionaryColumns(dictionLink);
                }));
        }
	}
}
