/*
 * Presenter for the protocol dictionary, built on the shared dictionary template. Editing a record
 * opens a separate DictionaryHeatProtocolEditPresenter in a frame whose caption is chosen from the
 * sign of the record link. The FIND_PRIKAZ group operation opens the DictionaryHeatPrikazPresenter
 * dictionary in its own form, already filtered by protocol number. Every other operation code
 * falls back to the template's handling.
 */
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    /// <summary>Презентер справочника "Протоколы"</summary>
    public class DictionaryHeatProtocolPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatProtocolView, DictionaryHeatProtocolModel>
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            // The caption depends on the link's sign. A negative link gives the new-record
            // caption, and zero gives the plain caption. A positive link reads NUMBER from the
            // model record, so link 15 whose NUMBER is 7 gives the caption with №7.
            string textProtocol = (args.Link < 0 ? "Новый протокол" : (args.Link > 0 ? string.Format("Протокол №{0}", SimpleModel.GetRecord(args.Link, "")["NUMBER"]) : "Протокол"));
            // Both Link and CopyLink go into the edit identifier unchanged, and the edit presenter
            // is opened with BeginOpen in the frame built for that caption.
            DomainProvider.ResolvePresenter<DictionaryHeatProtocolEditPresenter>(DataSource, new HeatProtocolEditIdentifier() { LinkProtocol = args.Link, CopyLink = args.CopyLink }, GetFrameContextForRecordEditing(textProtocol)).BeginOpen();
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;

            if (operationCode == "FIND_PRIKAZ")
            {
                // The sub-dictionary opens in its own form frame rather than inside this view.
                FrameContext subFrameContext = new FrameContext(FrameType.Form) { FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo() { Text = string.Format("Справочник приказов") } };

                DictionaryHeatPrikazPresenter subPresenter = ((IBasePresenter)this).ResolveSimplePresenter<DictionaryHeatPrikazPresenter>(
                    new BaseDictionaryIdentifier(), subFrameContext);

                // The initial view state filters the NUMBER_PROTOCOL grid column by the
                // GRID_FILTER additional value, or by an empty string when none is supplied.
                subPresenter.BeginOpen(new BaseDictionaryViewState()
                {
                    GridColumnFilters = new System.Collections.Generic.List<KeyValuePair<string, object>>()
                        {
                            new KeyValuePair<string, object>("NUMBER_PROTOCOL", args.GetAdditional("GRID_FILTER", string.Empty))
                        }
                });

                // Returning here keeps the base template from also handling FIND_PRIKAZ.
                return;
            }

            base.BackgroundOperation(args);
        }
    }
}
