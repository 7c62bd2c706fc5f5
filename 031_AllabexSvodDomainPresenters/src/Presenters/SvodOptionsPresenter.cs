/*
 * Drives the Svod options screen by turning view events into background commands and calling back
 * into the view when they finish. The events are loading one user's options, a mail test, system
 * journal settings and clearing user options, and the commands work through LoadDataModel,
 * SaveDataModel or the model. Save-button handlers are attached to the model's option tables on
 * open and again after every successful reload. An HTML editor presenter is resolved on demand,
 * and its view's SYNCHRONIZE events push the edited state back into this view. Static
 * SetUserOptions helpers let any presenter save numeric options for one user or globally,
 * gathering errors into one result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.EventHandlers;
using Allabex.Svod.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Options;
using Allabex.EODBase;
using Allabex.Svod.Views.ViewStates;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.ModelNavigation;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.TextResults;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class SvodOptionsPresenter : BaseSvodSimplePresenter<ISvodOptionsView, SvodOptionsModel>
    {
        /// <summary>
        /// Set when the LOAD_HTML_EDITOR event resolves an editor, so that
        /// UnsubscribeFromViewEvents can detach OutcomeOpened from it; stays null until that event
        /// first arrives.
        /// </summary>
        HTMLEditorPresenter m_htmlEditorPresenter;

        public SvodOptionsPresenter(SvodOptionsModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Each handler added here is removed in UnsubscribeFromViewEvents, so the two lists
            // must be kept in step.
            View.LoadUserOptions += optionsView_LoadUserOptions;
            View.MailTestConnection += optionsView_MailTestConnection;
            View.LoadSystemJournalSettings += View_LoadSystemJournalSettings;
            View.ClearUserOptions += View_ClearUserOptions;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadUserOptions -= optionsView_LoadUserOptions;
            View.MailTestConnection -= optionsView_MailTestConnection;
            View.LoadSystemJournalSettings -= View_LoadSystemJournalSettings;
            View.ClearUserOptions -= View_ClearUserOptions;
            if (m_htmlEditorPresenter != null)
                m_htmlEditorPresenter.OutcomeOpened -= htmlEditorPresenter_OutcomeOpened;
            // Runs after this class's own unsubscribes, the reverse of SubscribeToViewEvents,
            // which calls the base first.
            base.UnsubscribeFromViewEvents();
        }

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);

            // Binds the save button of the view to the four option tables of the model; OnReloaded
            // repeats these four calls after a successful reload.
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.GlobalOptions);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.UserOptions);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.VisualOptions);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.MailStatusSettings);
        }

        /// <summary>
        /// Загрузить пользовательские опции в основной БД Свода из системной БД.
        /// </summary>
        /// <param name="sender">Представление</param>
        /// <param name="args"></param>
        void optionsView_LoadUserOptions(ISvodOptionsView sender, LoadUserOptionsEventArgs args)
        {
            // The user link is captured by the lambdas below and used both for the lookup and for
            // tagging the imported rows.
            var userLink = args.UserLink;

            var userName = string.Empty;
            // Finds the login only to name the user in the progress text; for userLink 5 the
            // filter is "[LINK_USER] = 5", and if nothing matches the text stays generic.
            var rows = SimpleModel.Users.Select(string.Format("[LINK_USER] = {0}", userLink));
            if (rows.Length > 0)
            {
                // Only the first matching row is read; LOGIN is trimmed so padding does not show
                // in the message.
                var row = rows[0];
                userName = row["LOGIN"].ToString().Trim();
            }

            // On completion the view's AfterLoadUserOptions is called with the same user link,
            // whether or not any rows were imported.
            BeginBackgroundCommand(string.IsNullOrEmpty(userName) ? 
                String.Format("Загрузка настроек...") :
                String.Format("Загрузка настроек {0}", userName),
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler s2, out object r2, object[] data) =>
                    {
                        r2 = null;
                        var dstUserOptions = SimpleModel.UserOptions;
                        // Checks the model's own table first, so a second load for a user whose
                        // rows are already present imports nothing and does not duplicate them.
                        var rowsSelect = dstUserOptions.Select(String.Format("[LINK_USER] = {0}", userLink));
                        if (rowsSelect.Length == 0)
                        {
                            // Reads this user's options through LoadDataModel from the data
                            // source.
                            var optionsFromDB = LoadDataModel.GetUserOptions(DataSource, userLink);
                            foreach (DataRow row in optionsFromDB.Rows)
                            {
                                // Each row from the database is copied into the model table, and
                                // its LINK_USER is then set to the requested user.
                                var dstRow = OutcomeUtils.ImportRow(dstUserOptions, row);
                                dstRow["LINK_USER"] = userLink;
                            }
                        }
                        return true;
                    })
               .OnCompleted((s2, e2) => sender.AfterLoadUserOptions(userLink)));
        }

        void optionsView_MailTestConnection(ISvodOptionsView sender, MailTestConnectionEventArgs args)
        {
            // Shared between the background handler, which writes it, and the completion callback,
            // which reads it afterwards.
            var result = 0;
            BeginBackgroundCommand("Проверка соединения...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler s1, out object res, object[] data) =>
                    {
                        res = null;
                        result = SimpleModel.MailTestConnection(args.MailEMail, args.Subject, args.Body);
                        return true;
                    })
               .OnCompleted(
                    (s2, e2) =>
                    {
                        // Zero from MailTestConnection is shown as sent; any other value is shown
                        // as not sent.
                        sender.MailTestConnectionShowResult(result == 0 ? "Письмо отправлено" : "Письмо не отправлено");
                    }));
        }

        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            // Loading and reloading share one message; all other message types fall back to the
            // base presenter.
            switch (messageType)
            {
                case BackgroundMessageType.GetLoadingMessage:
                case BackgroundMessageType.GetReloadingMessage:
                    return "Загрузка настроек комплекса...";
                case BackgroundMessageType.GetSavingMessage:
                    return "Сохранение настроек комплекса...";
                default:
                    return base.GetBackgroundMessage(messageType, error);
            }
        }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch(e.Event)
            {
                // The event data is an object array: index 1 is the host container, 2 the HTML
                // text and 3 the e-mail signature; index 0 is not read here.
                case "LOAD_HTML_EDITOR":
                    // HTML-редактор
                    var container = (IHostContainer)((ViewEventArgs<object[]>)e).Data[1];
                    var html = (string)((ViewEventArgs<object[]>)e).Data[2];
                    var emailSignature = (string)((ViewEventArgs<object[]>)e).Data[3];

                    using (var htmlEditorPresenter = this.ResolvePresenter<HTMLEditorPresenter>("HTML_EDITOR3"))
                    {
                        // Removing before adding keeps exactly one OutcomeOpened subscription if
                        // the same editor instance is resolved again.
                        htmlEditorPresenter.OutcomeOpened -= htmlEditorPresenter_OutcomeOpened;
                        htmlEditorPresenter.OutcomeOpened += htmlEditorPresenter_OutcomeOpened;

                        m_htmlEditorPresenter = htmlEditorPresenter;

                        // The editor opens inside the container the view supplied, starting from
                        // the given HTML and signature.
                        htmlEditorPresenter.Open(new HostContainerContext(container), new HTMLMessageViewState(html, emailSignature));
                    }
                    break;
                // Opens the system journal editor inside the view's SystemJournalEditorContainer;
                // BeginOpen starts it without waiting here.
                case "SJ_EDITOR":
                    // Редактирование настроек журнала
                    var presenter = this.ResolveSimplePresenter<SystemJournalEditorPresenter>(new HostContainerContext(base.View.SystemJournalEditorContainer));
                    presenter.BeginOpen();
                    break;
                default:
                    // Events not handled above go to the base handler.
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }

        }

        public override PresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only DICTIONARY_SUBJECT_RF picks the dictionary presenter; any other relation ID
            // opens reminder templates.
            switch (selectingViewArgs.RelationID)
            {
                // Редактирование справочника Субъекты РФ
                case "DICTIONARY_SUBJECT_RF":
                    {
                        return new PresenterKey(typeof(DictionaryPresenter), "DICTIONARY_SUBJECT_RF");
                    }

                // Шаблоны напоминаний
                default:
                    return new PresenterKey(typeof(ReminderTemplatesPresenter));
            }
        }

        /// <summary>
        /// Selection results go straight to the view, which must implement ISelectedView, together
        /// with the model.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            ((ISelectedView)View).Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// The outcome info is cast to BaseViewableOutcomeInfo to reach the editor's view; removing
        /// first keeps exactly one CallHandler subscription per view.
        /// </summary>
        void htmlEditorPresenter_OutcomeOpened(object sender, OutcomeEventArgs eventargs)
        {
            ((BaseViewableOutcomeInfo)eventargs.OutcomeInfo).View.CallHandler -= htmlView_CallHandler;
            ((BaseViewableOutcomeInfo)eventargs.OutcomeInfo).View.CallHandler += htmlView_CallHandler;
        }

        /// <summary>
        /// Only SYNCHRONIZE is handled; other editor events are ignored.
        /// </summary>
        void htmlView_CallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "SYNCHRONIZE":
                    var state = (HTMLMessageViewState)((ViewEventArgs<object[]>)e).Data[0];
                    // The state from the editor is applied to this view only when its placement is
                    // Common.
                    if (state.Placement == EditorPlacement.Common)
                        View.Update(state);
                    break;
            }
        }

        /// <summary>
        /// Сохранение настроек.
        /// </summary>
        public override bool OnSaving()
        {
            // Определяем, не изменились ли какие-либо параметры автообновления.
            bool changedManual, changedComplex, changedChanges;
            // Compares the three auto-update settings groups; any one changed makes the view
            // reload its update settings after saving.
            SimpleModel.GetAutoUpdateSettingsChanged(out changedManual, out changedComplex, out changedChanges);
            // Если какие-либо настройки изменились, выставляем флаг перезагрузки настроек автообновления в представлении.
            View.ReloadUpdateSettings = changedManual || changedComplex || changedChanges 
                ? true 
                : false;
            // Returns whatever the base presenter decides.
            return base.OnSaving();
        }

        /// <summary>
        /// Реакция на результат сохранения.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // A zero ErrorID means the save succeeded, and only then is the system journal editor
            // reloaded from the data source.
            var saveResult = args.SaveResult as SvodSaveResult;
            if (saveResult.ErrorID == 0)
                SystemJournalEditorPresenter.TryReload(DataSource, View.SystemJournalEditorContainer);

            base.OnSaved(sender, args);
        }

        /// <summary>
        /// Реакция на перезагрузку.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // Handlers and the journal editor are refreshed only on success; the base is called in
            // every case.
            if (args.CompleteState == CompleteState.Success)
            {
                BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.GlobalOptions);
                BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.UserOptions);
                BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.VisualOptions);
                BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.MailStatusSettings);

                // Reloads the journal editor in the view's container after the options themselves
                // are reloaded.
                SystemJournalEditorPresenter.TryReload(DataSource, View.SystemJournalEditorContainer);
            }

            base.OnReloaded(sender, args);
        }

        /// <summary>
        /// Загрузка настроек журнала.
        /// </summary>
        /// <param name="sender">Представление.</param>
        /// <param name="args">Аргументы события.</param>
        void View_LoadSystemJournalSettings(ISvodOptionsView sender, ViewEventArgs args)
        {
            // Once the settings are in the model they are kept, so later requests for the same tab
            // do nothing.
            if (SimpleModel.SystemJournalSettings != null) return;

            BeginBackgroundCommand("Чтение настроек журнала событий...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler s1, out object res, object[] data) =>
                    {
                        res = null;
                        // Fills SimpleModel.SystemJournalSettings; the save handler below needs
                        // this table, which is why it is attached only on completion.
                        SimpleModel.LoadSystemJournalSettings();
                        return true;
                    })
               .OnCompleted((s2, e2) =>
               {
                   View.AfterLoadSystemJournalSettings();
                   BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.SystemJournalSettings);
               }
               )
               .OnFailed((s3, e3) =>
               {
                   // A load failure is shown and logged; the view's AfterLoadSystemJournalSettings
                   // is not called in that case.
                   ErrorHelper.ShowAndLogError(e3.Message, e3);
               }
                )
            );
        }

        void View_ClearUserOptions(ISvodOptionsView sender, ClearUserOptionsEventArgs args)
        {
            // Deletes the user's stored options in the database and then reloads the whole screen,
            // so the view matches the database.
            BeginBackgroundCommand("Удаление настроек...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // Works through SaveDataModel on the data source directly, not on the
                        // model tables.
                        SaveDataModel.ClearUserOptions(DataSource, args.UserLink);
                        return true;
                    })
               .OnCompleted((s2, e2) => BeginReload())
               .OnFailed((s3, e3) =>
               {
                   // Reload runs on failure too, so that the screen still shows what the database
                   // actually holds.
                   ErrorHelper.ShowAndLogError(e3.Message, e3);
                   BeginReload();
               }),
                new ViewContext.OverrideProperties
                {
                    HostContainerStyle = new HostContainerStyle
                    {
                        Buttons = new List<HostContainerButton>
                        {
                            HostContainerStyle.DefaultCancelButton
                        }
                    }
                }

            );
        }

        #region Доп. методы        
        
        /// <summary>
        /// Сохранить пользовательские опции.
        /// </summary>
        /// <param name="presenter">Презентер, вызывающий сохранение опций.</param>
        /// <param name="baseView">Базовое представление.</param>
        /// <param name="args">Аргументы сохранения (используется параметр Settings).</param>
        public static void SetUserOptions(
            ISimplePresenter presenter, IBaseSvodView baseView, SetUserOptionsEventArgs args)
        {
            // The cast picks the overload below; the user link from the arguments makes this a
            // per-user save.
            SetUserOptions(presenter, baseView, (SetOptionsEventArgs)args, args.UserLink);
        }

        /// <summary>
        /// Сохранить пользовательские либо глобальные (условно глобальные) опции.
        /// </summary>
        /// <param name="presenter">Презентер, вызывающий сохранение опций.</param>
        /// <param name="baseView">Базовое представление.</param>
        /// <param name="args">Аргументы сохранения (используется параметр Settings).</param>
        /// <param name="userLink">Id пользователя (если задан, сохранение пользовательских опций, если равен null - глобальных).</param>
        public static void SetUserOptions(
            ISimplePresenter presenter, IBaseSvodView baseView, SetOptionsEventArgs args, int? userLink)
        {
            // Collects the error state of all entries; it is written in the background handler and
            // read in the completion callback.
            var saveResult = new SvodSaveResult();
            presenter.BeginBackgroundCommand("Сохранение настроек...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        // Each setting is saved with its own call, so earlier entries stay saved
                        // even if a later one fails.
                        foreach (var entry in args.Settings)
                        {
                            SvodSaveResult res;
                            switch (entry.Key)
                            {
                                // Only these two keys are handled; they are stored as numeric
                                // options, and a null userLink means a global save.
                                case "PROTOCOL_KS_VIEW_MODE":
                                case "GLOBAL_DENIED_ROWS_VISIBLE_MODE":
                                {
                                    res = SaveDataModel.SaveNumericOption(presenter.DataSource, entry.Key,
                                        Convert.ToByte(entry.Value), userLink);
                                    break;
                                }
                                default:
                                    // An unknown key throws, which ends the loop and sends the
                                    // command to OnFailed.
                                    throw new NotImplementedException();
                            }
                            // The last non-zero ErrorID wins, while the report tables of all
                            // failed entries are merged into one.
                            if (res != null && res.ErrorID != 0)
                            {
                                saveResult.ErrorID = res.ErrorID;
                                if (saveResult.ReportOutputTable == null)
                                    saveResult.ReportOutputTable = res.ReportOutputTable;
                                else
                                    saveResult.ReportOutputTable.Merge(res.ReportOutputTable, true, MissingSchemaAction.Ignore);
                            }
                        }

                        result = null;
                        return true;
                    })
               .OnCompleted((s2, e2) =>
               {
                   // Logic errors are shown only when some entry failed; a fully successful save
                   // shows nothing.
                   if (saveResult.ErrorID != 0)
                       baseView.ShowLogicErrors(saveResult);
               })
               .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        #endregion
    }
}
