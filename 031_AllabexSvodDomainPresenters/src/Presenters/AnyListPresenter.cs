/*
 * Builds the background-status text shown while an entry of any reference list is being viewed.
 * When loading begins, the message names the list using the caption from the presenter's outcome
 * identifier. Every other message type is left to the base presenter.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Просмотр записи любого справочника
    /// </summary>
    [KnownViewContext(FrameType.Prerender)]
    public class AnyListPresenter : BaseSvodSimplePresenter<IAnyListView, AnyListModel>
    {
        /// <summary>
        /// Формат сообщения о состоянии обработки безотносительно лент-а или ГПС
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, System.Exception error)
        {
            // The cast assumes the presenter was opened with an AnyListIdentifier. Any other
            // identifier type throws InvalidCastException here, even for message types that would
            // end up in the base branch.
            var anyListIdentifier = (AnyListIdentifier)OutcomeIdentifier;
            var caption = anyListIdentifier.Caption;
            switch (messageType)
            {
                case BackgroundMessageType.Before:
                    return string.Format("Загрузка справочника{0}{1}...", System.Environment.NewLine, caption);
                
                default:
                    return base.GetBackgroundMessage(messageType, error);
            }
        }
    }
}
