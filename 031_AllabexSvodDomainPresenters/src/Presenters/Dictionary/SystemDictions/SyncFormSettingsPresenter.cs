/*
 * Drives the dialog that synchronizes forms with the budget. On opening it shows the messages left
 * in the model's sync result list or, when there are none, the forms flagged as new in the first
 * outcome table. The SYNC operation runs the model's synchronization and save in the background,
 * then shows the refreshed result list. The monitor operation opens the system monitor as a modal
 * dialog, and other operation codes go to the base presenter.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using System;
    using System.Data;
    using System.Linq;
    using Allabex;
    using Allabex.Core;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.Multithreading;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
    using Allabex.Svod.Views.ViewStates;

    /// <summary>
    /// Конфигуратор установки параметров синхронизации с бюджетом.
    /// </summary>
    public class SyncFormSettingsPresenter : BaseDictionaryPresenterTemplate<ISyncFormSettingsView, SyncFormSettingsModel>
    {

        /// <summary>
        /// Открытие формы
        /// </summary>
        /// <param name="viewState">Состояние</param>
        public override void OnOpened(IViewState viewState)
        {
            // Вызываем базовый метод
            base.OnOpened(viewState);

            // Проверяем, есть ли результат синхронизации
            if (this.SimpleModel.SyncResultList != null && this.SimpleModel.SyncResultList.Count > 0)
            {
                // Aggregate throws on an empty sequence, which the Count check rules out. Messages
                // are joined with newlines, so ["A", "B"] becomes "A\nB".
                this.View.ShowPlainText("Результат загрузки", this.SimpleModel.SyncResultList.Aggregate((str1, str2) => str1 + "\n" + str2));
            }
            else
            {
                // Иначе, выявляем новые формы
                var dataRows = this.SimpleModel.Outcome.Data.Tables[0].Select("IS_NEW=1");
                
                // Если таковые есть
                if (dataRows.Length > 0)
                {
                    // Each new form becomes one HTML link whose target and bold code both come
                    // from the CODE column, followed by its NAME. The entries are concatenated
                    // with no separator and rely on the trailing <br/> of each; the Length check
                    // keeps Aggregate off an empty sequence.
                    var newForms = dataRows.Select(row => String.Format("<a href = '{0}'><font color = blue>Код : <b>{1}</b> Наименование : <b>{2}</b>.</font></a><br/>", row["CODE"], row["CODE"], row["NAME"]).ToString()).Aggregate((s1, s2) => s1 + s2);

                    // И показываем в окошке, о том, что найдены новые формы
                    this.View.ShowHtmlProtocol("Доступны новые формы для синхронизации:</br>" + newForms);
                }
            }
        }

        /// <summary>
        /// Фоновая операция.
        /// </summary>
        /// <param name="args">Аргументы.</param>  
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            // Определяем, что нужно выполнить
            switch (args.OperationCode)
            {
                // Runs SyncForm on the background handler and forwards progress to OnProgress. On
                // success it shows the result list; on failure it saves and shows the error
                // instead.
                case "SYNC":
                    // Синхронизируемся
                    this.BeginBackgroundCommand("Синхронизация...", BghInViewContextBuilder.FromBackgroundCommand(this.SyncForm).OnProgress(OnProgress).OnCompleted((s2, e2) =>
                              {
                                  // Если есть результат синхронизации
                                  if (this.SimpleModel.SyncResultList != null && this.SimpleModel.SyncResultList.Count > 0)
                                  {
                                      this.View.ShowPlainText("Результат синхронизации", this.SimpleModel.SyncResultList.Aggregate((str1, str2) => str1 + "\n" + str2));
                                  }
                              }).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
                    break;
                case "SVOD_SYS_MONITOR":
                    var viewState = new SvodOptionsViewState("FORM_SYNC");
                    // The monitor is resolved for the same data source and opened in Join mode
                    // inside a modal dialog with its own caption and icon. It starts with a view
                    // state carrying "FORM_SYNC".
                    DomainProvider.ResolvePresenter<Admin.SvodMonitorPresenter>(this.DataSource, new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.Join }, new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalDialog) { FrameInfo = new FrameInfo { Text = "Системный монитор", Icon = ResourceProvider.LoadIconFromImage("sysinfo") } }).BeginOpen(viewState);
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Синхронизирует формы
        /// </summary>
        /// <param name="bgHandler">Хэндлер</param>
        /// <param name="result">Результат</param>
        /// <param name="parameters">Параметры</param>
        /// <returns>Результат</returns>
        private bool SyncForm(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
            result = null;
            SimpleModel.SyncForm(bgHandler);
            // Saving comes after the sync on the same background handler, so whatever the sync
            // changed in the model is persisted in the same operation. The result stays null
            // because the completion callback reads the model instead.
            SimpleModel.Save(bgHandler);
            return true;
        }
    }
}
