/*
 * Dictionary presenter for the heat MO list that adds one group operation to the inherited
 * dictionary behaviour. When the view raises FIND_MO, it opens the
 * DictionaryHeatRelCalcMOPresenter dictionary in a new standard frame, with its grid pre-filtered
 * on CODE_MO by the value the view sent under GRID_FILTER. Every other operation code goes to the
 * base template unchanged.
 */
using System.Collections.Generic;

using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Events;
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    public class DictionaryHeatMOPresenter :
    BaseDictionaryPresenterTemplate<IDictionaryHeatMOView, DictionaryHeatMOModel>
    {
        /// <summary>
        /// Dispatches on OperationCode and handles only FIND_MO itself, so a new code needs its own
        /// case above default or it reaches the base implementation.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "FIND_MO":
                    {
                        // Resolved relative to this presenter, with an empty
                        // BaseDictionaryIdentifier and a fixed caption on a standard frame; the
                        // target is opened as a normal dictionary, not as a picker.
                        var presenter = DomainResolvingMixin.ResolveSimplePresenter<DictionaryHeatRelCalcMOPresenter>(
                            this,
                            new BaseDictionaryIdentifier(),
                            new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Standard) 
                            { 
                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo() { Text = "Связи расчетов и МО" } 
                            });

                        // The filter goes in through the initial view state, so it is in place
                        // when the grid opens. For example, a GRID_FILTER of 0101 gives a single
                        // CODE_MO filter of 0101; string.Empty is the fallback argument.
                        presenter.BeginOpen(new BaseDictionaryViewState()
                            {
                                GridColumnFilters = new List<KeyValuePair<string, object>>()
                                { 
                                    new KeyValuePair<string, object>("CODE_MO", args.GetAdditional<string>("GRID_FILTER", string.Empty))
                                }
                            });
                        
                        break;
                    }
                default:
                    {
                        // Keeps the template's standard operations working for any code this class
                        // does not handle.
                        base.BackgroundOperation(args);
                        break;
                    }
            }
        }

    }
} //namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
