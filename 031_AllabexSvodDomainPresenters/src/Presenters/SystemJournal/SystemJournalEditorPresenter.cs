/*
 * Connects a system journal editor view to the per-user options presenter and attaches save-button
 * handlers for the model's Modes, Events and Bands. When the view raises its save-button
 * activation, the options presenter's view is put into edit state. The handlers are attached on
 * open and again after each reload, and removed on close. TryReload lets other code reload an
 * editor that is already present without creating one.
 */
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.SystemJournal;
using Allabex.Svod.Views.UI.SystemJournal;
using Allabex.Core.Data;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.SystemJournal
{
    public class SystemJournalEditorPresenter : BaseSvodSimplePresenter<ISystemJournalEditorView, SystemJournalEditorModel>
    {
        #region Переопределение методов базового класса

        /// <summary>
        /// Подписывает представителя на события формы
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // Base subscriptions come first and are released last in UnsubscribeFromViewEvents, so
            // the two methods unwind in reverse order.
            base.SubscribeToViewEvents();
            this.View.ActivateSaveButtonEvent += this.OnActivateSaveButton;            
        }

        /// <summary>
        /// Отписывает представителя от событий формы
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.ActivateSaveButtonEvent -= this.OnActivateSaveButton;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Обработчик открытия представителя
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);
            // The attach step runs both here and in OnReloaded, so both paths end with the
            // save-button handlers attached.
            AddSaveButtonHandlers();
        }

        /// <summary>
        /// Обработчик перезагрузки представителя
        /// </summary>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddSaveButtonHandlers();
        }

        /// <summary>
        /// Обработчик закрытия представителя
        /// </summary>
        public override void OnClosed()
        {
            // Handlers are removed before base.OnClosed runs, the reverse of OnOpened, which
            // attaches them after its base call.
            RemoveSaveButtonHandlers();
            base.OnClosed();
        }

        /// <summary>
        /// Добавляет обработчики кнопки "сохранить" 
        /// </summary>
        private void AddSaveButtonHandlers()
        {
            // The same view is linked to each of the three model collections, and
            // RemoveSaveButtonHandlers undoes the same three calls.
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Modes);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Events);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Bands);
        }

        /// <summary>
        /// Отписывает обработчики кнопки "сохранить"
        /// </summary>
        private void RemoveSaveButtonHandlers()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Modes);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Events);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Bands);
        }

        /// <summary>
        /// Обработчик кнопки "сохранить" 
        /// </summary>
        private void OnActivateSaveButton(ISystemJournalEditorView sender, ViewEventArgs args)
        {
            // The options presenter is resolved by an identifier keyed on the current user's link,
            // so the edit state is set on that user's options presenter.
            var optionsPresenter = this.ResolveSimplePresenter<SvodOptionsPresenter2>(new SvodOptionsIdentifier() { UserLink = SvodApplication.CurrentUser.UserLink });

            // If that presenter has no view, the activation does nothing.
            if (optionsPresenter.View != null)
            {
                optionsPresenter.View.SetEditState(true);
            }
        }

        #endregion
        public static void TryReload(DataSource dataSource, IHostContainer container)
        {
            // The presenter is resolved only when it is already present for this data source and
            // host container, so a call never opens a new editor; otherwise nothing happens.
            if (DomainProvider.IsModelPresented<SystemJournalEditorPresenter>(dataSource, new HostContainerContext(container)))
            {
                var svodEventLogPresenter = DomainProvider.ResolvePresenter<SystemJournalEditorPresenter>(dataSource, new HostContainerContext(container));

                svodEventLogPresenter.BeginReload();
            }
        }
    }
}
