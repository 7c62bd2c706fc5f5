using System;
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Класс представления UniDictItemSelectPresenter.
    /// </summary>
    public class UniDictItemSelectPresenter : BaseDictionaryPresenterTemplate<IUniDictItemSelectView,UniDictItemSelectModel>
    {
        /// <summary>
        /// Подписка на события View.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // Base subscriptions are attached first, and UnsubscribeFromViewEvents removes
            // FullRefresh before calling the base, in the reverse order.
            base.SubscribeToViewEvents();
            View.FullRefresh += View_FullRefresh;
        }

        /// <summary>
        /// Отписка от событий View.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.FullRefresh -= View_FullRefresh;
            base.UnsubscribeFromViewEvents();
               
        }

        /// <summary>
        /// Переопределил событие OnReloading для сброса кэшированного справочника
        /// </summary>
        /// <returns></returns>
        public override bool OnReloading()
        {
            // SVOD-855:Кэширование данных по-другому - всегда при перезагрузке резолв по остальным таблицам,
            // чтобы обновлялись также данные с сервера. 

            //Модель
            var dmModel = (UniDictItemSelectIdentifier)SimpleModel.OutcomeIdentifier.Clone() ;

            // Обнуляем TimeStamp
            dmModel.BaseTimeStamp = null;
            // Both stamps are cleared on a clone and applied through ModifyOutcomeIdentifier, so
            // OutcomeIdentifier is not edited in place, and Store persists the reset before the
            // cache is cleared.
            dmModel.DeltaTimeStamp = null;

            //Сохраняем модель
            SimpleModel.ModifyOutcomeIdentifier(dmModel);
            SimpleModel.Store();

            // Срез
            var outId = SimpleModel.OutcomeIdentifier;
            // The slice is read after ModifyOutcomeIdentifier, so it comes from the identifier
            // with the reset stamps.
            var dictLink = outId.DictionLink;
            var downDate = outId.Date;
            var organizationLink = outId.OrganizationLink;
            var budgetLink = outId.BudgetLink;
            // A missing source or a non-positive Id becomes null, so Id 0 gives null and Id 12
            // gives 12.
            var dataSourceId = DataSource == null || DataSource.Id <= 0 
                ? null  : (int?)DataSource.Id;

            // Чистим кэш
            UniDictItemSelectModel.ClearDictionaryStorage(dictLink, downDate, budgetLink, organizationLink, dataSourceId);

            //Вызов базового метода.
            return base.OnReloading();
        }

        /// <summary>
        /// Обработка события очистки кэша
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void View_FullRefresh(IUniDictItemSelectView sender, EventArgs args)
        {
            // очищаем кэш при принудительном обновлении
            // документы не обновляем, чтобы не было взаимных блокировок
            BeginBackgroundCommand("Очистка кэша...",
                BghInViewContextBuilder.FromBackgroundCommand(Part3,
                new object[0]).OnCompleted(Part4).OnFailed(Part5).OnProgress(OnProgress));
        }

        /// <summary>
        /// Очищение кэша
        /// </summary>
        /// <param name="bgHandler">Обработчик событий.</param>
        /// <param name="result">Результат</param>
        /// <param name="parameters">Параметры</param>
        /// <returns>Удачно ли прошла очистка кэша</returns>
        private bool Part3(IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            // The out value must be assigned on every path, and Part4 does not read it.
            result = null;

            //Получаем данные для запроса.
            var action = SimpleModel.OutcomeIdentifier.DictionLink;
            var date = SimpleModel.OutcomeIdentifier.Date;
            var budgetLink = SimpleModel.OutcomeIdentifier.BudgetLink;
            var organizationLink = SimpleModel.OutcomeIdentifier.OrganizationLink;

            // DataSource is passed whole here, not the null-normalized id that OnReloading uses.
            UniDictItemSelectModel.ClearUniDictCache(DataSource, bgHandler, action, date, budgetLink, organizationLink);
            return true;
        }

        /// <summary>
        /// Завершение очистки кэша: перезагрузка данных.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="state">Состояние завершения.</param>
        private void Part4(object sender, CompleteState state)
        {
            // Runs from OnCompleted, so the reload starts only after the background clear has
            // finished.
            BeginReload();
        }

        /// <summary>
        /// Ошибка очистки кэша.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="exception">Исключение.</param>
        private void Part5(object sender, Exception exception)
        {
            // Only the message text is shown, and the full exception is passed along for saving.
            Tasks.SaveAndShowSvodError(exception.Message, exception);
        }
    }
}
