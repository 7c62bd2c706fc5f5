/*
 * Dictionary presenter for the heat prikaz list. Editing or creating a record opens
 * DictionaryHeatPrikazEditPresenter in a frame whose caption depends on the record link. Two group
 * operations open related dictionaries, pre-filtered by the value the view sends under
 * GRID_FILTER: GO_TO_PRIKAZ opens DictionaryHeatTaskPrikazPresenter filtered on NUMBER, and
 * GO_TO_RELATED_PRIKAZ opens DictionaryHeatPrikazChainPresenter filtered on either side of a
 * chain. The chain presenter uses this type as its picker, and the edit presenter asks it to
 * reload after a save.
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
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.Frame;



namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    public class DictionaryHeatPrikazPresenter :
    BaseDictionaryPresenterTemplate<IDictionaryHeatPrikazView, DictionaryHeatPrikazModel>
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            string description;

            // The caption depends on the sign of Link. A negative link gets the new-record caption
            // and zero gets a plain caption, with no model lookup in either case. A positive link
            // gets the prefix plus that record's NUMBER: for example, Link 57 whose NUMBER is 12
            // yields the prefix followed by 12.
            if (args.Link < 0)
                description = "Новый приказ";
            else if (args.Link > 0)
                description = "Приказ №" + SimpleModel.GetRecord(args.Link)["NUMBER"];
            else
                description = "Приказ";

            // CopyLink is passed through unchanged alongside Link in the HeatPrikazIdentifier, and
            // the frame context comes from the template's record-editing helper.
            DomainProvider.ResolvePresenter<DictionaryHeatPrikazEditPresenter>(DataSource,
                new HeatPrikazIdentifier() { LinkPrikaz = args.Link, CopyLink = args.CopyLink },
                GetFrameContextForRecordEditing(description))
                .BeginOpen(null);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "GO_TO_PRIKAZ":
                    {
                        // Resolved relative to this presenter, with an empty identifier and a
                        // fixed caption on a standard frame.
                        var presenter = DomainResolvingMixin.ResolveSimplePresenter<DictionaryHeatTaskPrikazPresenter>(
                            this,
                            new BaseDictionaryIdentifier(),
                            new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Standard) 
                            { 
                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo() { Text = "Связь шаблонов и приказов" } 
                            });

                        // A single filter on NUMBER, taken from GRID_FILTER with string.Empty as
                        // the fallback argument.
                        presenter.BeginOpen(new BaseDictionaryViewState()
                        {
                            GridColumnFilters = new List<KeyValuePair<string, object>>()
                            {
                                new KeyValuePair<string, object>("NUMBER", args.GetAdditional<string>("GRID_FILTER", string.Empty))
                            }
                        });                        
                        
                        break;
                    }
                case "GO_TO_RELATED_PRIKAZ":
                    {
                        var presenter = DomainResolvingMixin.ResolveSimplePresenter<DictionaryHeatPrikazChainPresenter>(
                            this,
                            new BaseDictionaryIdentifier(),
                            new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Standard) 
                            { 
                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo() { Text = "Связь цепочек приказов" } 
                            });

                        // The OR operator lets a row pass when either NUMBER_OLD or NUMBER_NEW
                        // matches. For example, a GRID_FILTER of 12 lists chains where 12 is the
                        // old prikaz as well as those where it is the new one.
                        presenter.BeginOpen(new BaseDictionaryViewState()
                        {
                            GridColumnFiltersLogicalOperator = Allabex.Svod.Views.ViewStates.GridColumnFiltersLogicalOperator.OR,
                            GridColumnFilters = new List<KeyValuePair<string, object>>()
                            { 
                                new KeyValuePair<string, object>("NUMBER_OLD", args.GetAdditional<string>("GRID_FILTER", string.Empty)),
                                new KeyValuePair<string, object>("NUMBER_NEW", args.GetAdditional<string>("GRID_FILTER", string.Empty))
                            }
                        });
                        break;
                    }

                default:
                    {
                        // Codes not handled above go to the template's handling.
                        base.BackgroundOperation(args);
                        break;
                    }
            }
        }
    }
} //namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
