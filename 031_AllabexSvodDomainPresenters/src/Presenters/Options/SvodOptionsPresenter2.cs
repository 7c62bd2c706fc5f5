/*
 * Drives the options screen by answering view events: clearing and loading per-user options,
 * loading journal settings and their editor, testing mail delivery and loading option metadata.
 * Most of these run model calls as background commands and call the view back on completion. The
 * global, user and visual option tables get save-button handlers after each open or reload.
 * Journal settings get one only once they have been read, and all four are detached on close.
 * Dictionary selections are written into global option rows whose action begins with a select
 * prefix. Two static overloads let any presenter save a fixed set of numeric options for a user
 * and report the combined save errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Options;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Utils.PropertyBag;

namespace Allabex.Svod.DomainPresenters.Presenters.Options
{
    /// <summary>
    /// Every handler added in SubscribeToViewEvents has a matching removal in
    /// UnsubscribeFromViewEvents; keep the two lists in step when adding events.
    /// </summary>
    public class SvodOptionsPresenter2 : BaseSvodSimplePresenter<ISvodOptionsView2, SvodOptionsModel2>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.ClearUserOptions += View_ClearUserOptions;
            View.LoadUserOptions += View_LoadUserOptions;
            View.LoadSystemJournalEditor += View_LoadSystemJournalEditor;
            View.LoadSystemJournalSettings += View_LoadSystemJournalSettings;
            View.MailTestConnection += View_MailTestConnection;
            View.LoadMetaOption += View_LoadMetaOption;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ClearUserOptions -= View_ClearUserOptions;
            View.LoadUserOptions -= View_LoadUserOptions;
            View.LoadSystemJournalEditor -= View_LoadSystemJournalEditor;
            View.LoadSystemJournalSettings -= View_LoadSystemJournalSettings;
            View.MailTestConnection -= View_MailTestConnection;
            View.LoadMetaOption -= View_LoadMetaOption;

            base.UnsubscribeFromViewEvents();
        }

        private void View_MailTestConnection(ISvodOptionsView2 sender, MailTestConnectionEventArgs args)
        {
            // The background command writes this and the completion callback reads it. Zero means
            // the mail was sent, and any other value is shown as an error code: a result of 3
            // gives the not-sent message ending in code 3.
            var result = 0;

            BeginBackgroundCommand(
                "Проверка соединения...",
                new BackgroundHandlerInViewContextBuilder(
                        (BackgroundCommand)((IBackgroundHandler s1, out object res, object[] data) =>
                                                {
                                                    res = null;
                                                    result = SimpleModel.MailTestConnection(
                                                        args.MailEMail,
                                                        args.Subject,
                                                        args.Body);

                                                    return true;
                                                }))
                    .OnCompleted((s2, e2) => sender.MailTestConnectionShowResult(result == 0
                                                                                     ? "Письмо отправлено"
                                                                                     : string.Format(
                                                                                         "Письмо не отправлено, код ошибки {0}",
                                                                                         result))));
        }

        /// <summary>
        /// Selection requests raised by this view are served by the dictionary presenter type,
        /// keyed by the relation ID from the event, so each relation resolves its own selectable
        /// presenter.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            return new SelectablePresenterKey(
                typeof(BaseDictionaryPresenter2),
                selectingViewArgs.RelationID);
        }

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);

            // Handlers are attached here and again in OnReloaded, and detached in OnClosed.
            // Journal settings are not attached here but only after they are read on demand.
            AddSaveButtonHandler();
        }

        public override void OnReloaded(
            object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);

            AddSaveButtonHandler();
        }

        public override void OnClosed()
        {
            // Detaching happens before the base close, and also covers the journal settings table,
            // which AddSaveButtonHandler never attaches.
            RemoveSaveButtonHandler();

            base.OnClosed();
        }

        /// <summary>
        /// Copies values from the selected dictionary record into global option rows, then forwards
        /// the selection to the view unchanged.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // формируем строку настроек на основании параметра и выбранного значения
            var properties = (DictionaryList)selectedValues;
            // Only the first record is used, so the list must hold at least one.
            var selectedItem = properties[0]; // выбирается всегда одна запись - первая
            var props = (PropertyBag)modifyingContext.Current;

            // считываем настройки
            foreach (PropertySpec prop in props.Properties)
            {
                var propCode = prop.Property.ToString();

                // Each property's name is matched against the CODE column of the global options;
                // only the first matching row is updated.
                var settings = SimpleModel.GlobalOptions.Select(
                    String.Format(
                        "[{0}]='{1}'",
                        "CODE",
                        propCode));

                if (settings.Length > 0)
                {
                    var setting = settings[0];
                    var action = setting["ACTION"].ToString();

                    // Settings whose ACTION lacks this prefix are left untouched by a selection.
                    if (action.StartsWith("SELECT:"))
                    {
                        // Strips the seven-character SELECT: prefix. For an action SELECT:X:NAME
                        // the rest is X:NAME, which splits into two parts, and NAME becomes the
                        // column read from the selected record.
                        var settingValue = action.Substring(7, action.Length - 7);
                        var parts = settingValue.Split(':');

                        // Actions with fewer or more than two parts after the prefix are skipped.
                        if (parts.Length == 2)
                        {
                            var columnName = parts[1];

                            // The lookup uses the upper-cased column name; a record without that
                            // key leaves the setting unchanged.
                            if (selectedItem.ContainsKey(columnName.ToUpper()))
                            {
                                var value = selectedItem[columnName.ToUpper()];
                                setting["STRING"] = value;
                                // EndEdit ends the row's edit so the new STRING value is committed
                                // in the row.
                                setting.EndEdit();
                            }
                        }
                    }
                }
            }

            // Called whether or not any setting was changed.
            View.Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        private void AddSaveButtonHandler()
        {
            // Each table gets its own handler; the set must match what RemoveSaveButtonHandler
            // detaches, plus the journal settings attached later.
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.GlobalOptions);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.UserOptions);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.VisualOptions);
        }
        private void RemoveSaveButtonHandler()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.GlobalOptions);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.UserOptions);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.VisualOptions);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.SystemJournalSettings);
        }

        /// <summary>
        /// Deletes the options of the chosen objects in the background. The presenter is reloaded
        /// after success, and also after a failure once the error is shown and logged.
        /// </summary>
        private void View_ClearUserOptions(ISvodOptionsView2 sender, ObjectGroupOperationEventArgs args)
        {
            // The overriding view context gives the host container only the default cancel button
            // while the operation runs.
            BeginBackgroundCommand(
                "Удаление настроек...",
                new BackgroundHandlerInViewContextBuilder(
                        (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                                 {
                                                                     result = null;
                                                                     SaveDataModel.ClearUserOptions(
                                                                         DataSource,
                                                                         args.ObjectLinks);

                                                                     return true;
                                                                 }))
                    .OnCompleted((s2, e2) => this.BeginReload())
                    .OnFailed((s3, e3) =>
                                  {
                                      ErrorHelper.ShowAndLogError(e3.Message, e3);
                                      this.BeginReload();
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
                    });
        }

        /// <summary>
        /// Loads one user's options, reading them from storage only if the model holds no rows for
        /// that user yet, and keeps the form's unsaved-changes state as it was.
        /// </summary>
        private void View_LoadUserOptions(ISvodOptionsView2 sender, LoadUserOptionsEventArgs args)
        {
            var userLink = args.UserLink;
            // The login is used only in the progress caption. If the user is not found it stays
            // empty and a caption without a name is shown.
            var login = string.Empty;

            // Looked up in the model's Users table by link; only the first match is used.
            var users = SimpleModel.Users.Select(String.Format("[LINK_USER] = {0}", userLink));
            if (users.Length > 0)
            {
                var user = users[0];
                login = user["LOGIN"].ToString().Trim();
            }

            // Captured before loading so that, if the form had no unsaved changes, its edit state
            // can be cleared again once the loaded options are shown.
            var hasChanges = View.HaveChanges;

            BeginBackgroundCommand(
                string.IsNullOrEmpty(login) ? String.Format("Загрузка настроек...") : String.Format("Загрузка настроек {0}", login),
                new BackgroundHandlerInViewContextBuilder(
                        (BackgroundCommand)((IBackgroundHandler s2, out object r2, object[] data) =>
                                                {
                                                    r2 = null;

                                                    const string FILTER_EXPRESSION = "[LINK_USER] = {0}";

                                                    var options = SimpleModel.UserOptions;
                                                    var userOptions = options.Select(String.Format(FILTER_EXPRESSION, userLink));
                                                    // Rows already present for the user act as a cache,
                                                    // so switching back to a user does not read them
                                                    // again.
                                                    if (userOptions.Length == 0)
                                                    {
                                                        SimpleModel.ReadUserOptions(userLink);
                                                    }

                                                    return true;
                                                }))
                    .OnCompleted((s3, e3) =>
                                     {
                                         // The view is told which user was loaded even when no
                                         // read was needed.
                                         sender.AfterLoadUserOptions(userLink);
                                         if (!hasChanges)
                                             View.SetEditState(false);
                                     }));
        }

        /// <summary>
        /// Reads the journal settings only once. If they are already loaded the event does nothing,
        /// not even calling AfterLoadSystemJournalSettings.
        /// </summary>
        private void View_LoadSystemJournalSettings(ISvodOptionsView2 sender, ViewEventArgs args)
        {
            if (SimpleModel.SystemJournalSettings == null)
                BeginBackgroundCommand(
                    "Чтение настроек журнала событий...",
                    new BackgroundHandlerInViewContextBuilder(
                            (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                                     {
                                                                         result = null;

                                                                         SimpleModel.ReadSystemJournalSettings();
                                                                         return true;
                                                                     }))
                        .OnCompleted((s2, e2) =>
                                         {
                                             View.AfterLoadSystemJournalSettings();
                                             // Save handling for journal settings starts only
                                             // here, after the table has been read.
                                             BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.SystemJournalSettings);
                                         })
                        .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        private void View_LoadSystemJournalEditor(ISvodOptionsView2 sender, ViewEventArgs args)
        {
            // Resolves the journal editor presenter with this presenter, hosts it in the view's
            // editor container and opens it asynchronously.
            var systemJournalEditorPresenter = DomainResolvingMixin.ResolveSimplePresenter<SystemJournalEditorPresenter>(
                    this,
                    new HostContainerContext(View.SystemJournalEditorContainer));
            systemJournalEditorPresenter.BeginOpen();
        }

        public static void SetUserOptions(
            ISimplePresenter presenter,
            IBaseSvodView baseView,
            SetUserOptionsEventArgs args)
        {
            // Uses the user link carried by the event arguments.
            SetUserOptions(presenter, baseView, args, args.UserLink);
        }

        /// <summary>
        /// Saves each entry of args.Settings in the background and gathers any logic errors into
        /// one result, which is shown on the view when the command completes.
        /// </summary>
        public static void SetUserOptions(
            ISimplePresenter presenter,
            IBaseSvodView baseView,
            SetOptionsEventArgs args,
            int? userLink)
        {
            // Shared between the background work and the completion callback. ErrorID keeps the
            // last non-zero error and ReportOutputTable holds the merged error rows.
            var saveResult = new SvodSaveResult();

            presenter.BeginBackgroundCommand(
                "Сохранение настроек...",
                new BackgroundHandlerInViewContextBuilder(
                        (BackgroundCommand) ((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                                 {
                                                                     foreach (
                                                                         var item in
                                                                             (Dictionary<string, object>)
                                                                             args.Settings)
                                                                     {
                                                                         SvodSaveResult localSaveResult;
                                                                         switch (item.Key)
                                                                         {
                                                                             // Only these two keys are supported. Their values
                                                                             // are saved as bytes, so a value above 255 makes
                                                                             // Convert.ToByte throw and the command fail.
                                                                             case "PROTOCOL_KS_VIEW_MODE":
                                                                             case "GLOBAL_DENIED_ROWS_VISIBLE_MODE":
                                                                                 localSaveResult = SaveDataModel.SaveNumericOption(
                                                                                     presenter.DataSource,
                                                                                     item.Key,
                                                                                     Convert.ToByte(item.Value),
                                                                                     userLink,
                                                                                     true);

                                                                                 break;
                                                                             default:
                                                                                 // An unknown key aborts the loop, so keys after it
                                                                                 // are not saved, and the exception reaches OnFailed.
                                                                                 throw new NotSupportedException(item.Key);
                                                                         }

                                                                         if (localSaveResult != null && localSaveResult.ErrorID != 0)
                                                                         {
                                                                             saveResult.ErrorID = localSaveResult.ErrorID;

                                                                             // The first failing save supplies the table. Later
                                                                             // ones are merged into it with changes preserved,
                                                                             // and columns missing from the first table are
                                                                             // ignored.
                                                                             if (saveResult.ReportOutputTable == null)
                                                                             {
                                                                                 saveResult.ReportOutputTable =
                                                                                     localSaveResult.ReportOutputTable;
                                                                             }
                                                                             else
                                                                             {
                                                                                 saveResult.ReportOutputTable.Merge(
                                                                                     localSaveResult.ReportOutputTable,
                                                                                     true,
                                                                                     MissingSchemaAction.Ignore);
                                                                             }
                                                                         }
                                                                     }

                                                                     result = null;
                                                                     return true;
                                                                 }))
                    .OnCompleted((s2, e2) =>
                                     {
                                         // Nothing is shown when every save returned ErrorID 0 or
                                         // a null result.
                                         if (saveResult.ErrorID != 0)
                                         {
                                             baseView.ShowLogicErrors(saveResult);
                                         }
                                     })
                    .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// Serves option metadata from the model's MetaOptions when it holds the code. Otherwise it
        /// loads the metadata in the background and hands it to the view.
        /// </summary>
        private void View_LoadMetaOption(ISvodOptionsView2 sender, LoadMetaOptionEventArgs args)
        {
            if (SimpleModel.MetaOptions != null
                && SimpleModel.MetaOptions.ContainsKey(args.OptionCode))
            {
                View.AfterLoadMetaOption(SimpleModel.MetaOptions[args.OptionCode]);
            }
            else
            {
                // Filled by the background command and read in the completion callback.
                PropertiesStructure props = null;

                BeginBackgroundCommand(
                    "Загрузка значений настроек...",
                    new BackgroundHandlerInViewContextBuilder(
                            (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                                     {
                                                                         result = null;
                                                                         props = SimpleModel.LoadMetaOptions(
                                                                             args.OptionCode);

                                                                         return true;
                                                                     }))
                        .OnCompleted((s2, e2) => View.AfterLoadMetaOption(props))
                        .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
            }
        }
    }
}
