/*
 * Presenter for user options. One view event, BackgroundOperation, is dispatched on its operation
 * code to a model loader, a mail connection test or the deletion of stored user options. Each
 * operation runs as a background command that calls View.AfterBackgroundOperation on completion.
 * Every selection request opens BaseDictionaryPresenter for the requested relation ID. Static
 * helpers let any ISimplePresenter save numeric options, gathering the errors of each setting into
 * one SvodSaveResult that is shown on the given view. Another static helper opens this presenter
 * modally for the current user, optionally at a named option group.
 */
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.ViewStates;
using ICSharpCode.SharpZipLib.Zip;

namespace Allabex.Svod.DomainPresenters.Presenters.Options
{
    /// <summary>
    /// Представление для работы с параметрами пользователя
    /// </summary>
    public class SvodOptionsPresenter : BaseSvodSimplePresenter
        <ISvodOptionsView, SvodOptionsModel>
    {
        /// <summary>
        /// Subscription and unsubscription mirror each other around the base calls; the handler is
        /// attached with +=, so the two must stay paired.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.BackgroundOperation += View_BackgroundOperation;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.BackgroundOperation -= View_BackgroundOperation;
            base.UnsubscribeFromViewEvents();
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The relation ID is passed through unchanged and no other context is supplied; the
            // same dictionary presenter type serves every relation ID.
            return new SelectablePresenterKey(typeof(Dictionary.Abstract.BaseDictionaryPresenter),
                                              selectingViewArgs.RelationID);
        }

        private void View_BackgroundOperation(ISvodOptionsView sender, Allabex.Svod.Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs args)
        {
            // Codes that match no case do nothing, yet the command still succeeds and the view
            // still gets AfterBackgroundOperation with the same arguments.
            BeginBackgroundCommand(string.Empty,
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                  {
                      result = null;
                      switch (args.OperationCode)
                      {
                          // параметры печати
                          case "LOAD_META_OPTION":
                              {
                                  // Additional must be a Dictionary<string, object> containing
                                  // "ROW"; a missing key throws from the indexer. If the entry is
                                  // not a DataRow, loading is skipped, but the view is still
                                  // notified.
                                  DataRow dataRow = ((Dictionary<string, object>)args.Additional)["ROW"] as DataRow;
                                  if (dataRow == null)
                                      break;

                                  // Meta options are loaded by the row's CODE column for the user
                                  // ID carried in Additional under "USER_ID".
                                  SimpleModel.LoadMetaOptions(bgHandler, dataRow["CODE"].ToString(), Convert.ToInt32(((Dictionary<string, object>)args.Additional)["USER_ID"]));
                                  break;
                              }

                          // параметры пользователя
                          case "LOAD_USER_OPTION":
                              {
                                  int linkUser = Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LINK_USER"]);
                                  // This acts as a cache. For example, linkUser 12 builds
                                  // "[LINK_USER] = 12", and if UserOptions already has rows for
                                  // user 12, no read is made.
                                  if (SimpleModel.UserOptions.Select(string.Format("[LINK_USER] = {0}", linkUser)).Length != 0)
                                      break;

                                  SimpleModel.ReadUserOptions(bgHandler, linkUser);
                                  break;
                              }

                          // Единый справочник
                          case "UNIDICT1":
                          // Both unified-dictionary codes share the same loader.
                          case "UNIDICT2":
                              SimpleModel.LoadVisualOptions(bgHandler);
                              break;

                          // ЭП в отчетах
                          case "EDS_IN_REPORTS":
                              SimpleModel.LoadReportEdsOptions(bgHandler);
                              break;

                          // настройки почты
                          case "EMAIL":
                              SimpleModel.LoadMailSettings(bgHandler);
                              break;

                          // параметры формы системного журнала
                          case "SYSTEM_JOURNAL_SETTINGS":
                              SimpleModel.ReadSystemJournalSettings(bgHandler);
                              break;

                          // редактор системного журнала
                          case "SYSTEM_JOURNAL_EDIT":
                              SimpleModel.ReadSystemEditor(bgHandler);
                              break;

                          // тестирование подключения к почтовому серверу
                          case "MAIL_TEST":
                              // The mail test takes recipient, subject and body from a
                              // MailTestConnectionEventArgs stored in Additional under "SETTINGS".
                              MailTestConnectionEventArgs mailSettings = (MailTestConnectionEventArgs)((Dictionary<string, object>)args.Additional)["SETTINGS"];
                              SimpleModel.MailTestConnection(bgHandler, mailSettings.MailEMail, mailSettings.Subject, mailSettings.Body);
                              break;

                          // сервисы расчетов
                          case "CALC_SERVICE_GROUP":
                              SimpleModel.LoadCalcServiceSettings(bgHandler);
                              break;

                          // удаление настройки пользователя
                          case "CLEAN_USER_OPTION":
                              // Unlike the other cases, this one accepts a null Additional or
                              // missing keys. The code then defaults to an empty string and the
                              // user link to null, and both are passed on as they are.
                              string code = (args.Additional != null && ((Dictionary<string, object>)args.Additional).ContainsKey("CODE")) ? ((Dictionary<string, object>)args.Additional)["CODE"].ToString() : string.Empty;
                              int? userLink = (args.Additional != null && ((Dictionary<string, object>)args.Additional).ContainsKey("LINK_USER")) ? Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LINK_USER"]) : (int?)null;
                              Svod.DomainModels.Abstract.SaveDataModel.ClearUserOptions(bgHandler, DataSource, userLink, code);
                              break;
                      }
                      return true;
                  }).OnCompleted((s2, e2) => View.AfterBackgroundOperation(args)).OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3); }));
        }

        /// <summary>
        /// Convenience overload that takes the user link from the event arguments themselves.
        /// </summary>
        public static void SetUserOptions(Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter presenter, IBaseSvodView baseView, SetUserOptionsEventArgs args)
        {
            SetUserOptions(presenter, baseView, args, args.UserLink);
        }

        /// <summary>
        /// The SvodSaveResult is captured by the closure: it is filled during the background work
        /// and read in the completion callback. ErrorID stays 0 unless at least one setting reports
        /// an error.
        /// </summary>
        public static void SetUserOptions(Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter presenter, IBaseSvodView baseView, SetOptionsEventArgs args, int? userLink)
        {
            Utils.Structures.SvodSaveResult saveResult = new Utils.Structures.SvodSaveResult();

            presenter.BeginBackgroundCommand("Сохранение настроек...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        foreach (KeyValuePair<string, object> setting in args.Settings)
                        {
                            Utils.Structures.SvodSaveResult ssr_res;

                            switch (setting.Key)
                            {
                                // Настройки по интеграции с ПКС
                                case "PROTOCOL_KS_VIEW_MODE":
                                case "GLOBAL_DENIED_ROWS_VISIBLE_MODE":
                                    // Both keys are saved as numeric options through
                                    // Convert.ToByte, which throws for values that are not numbers
                                    // in the 0–255 range.
                                    ssr_res = Svod.DomainModels.Abstract.SaveDataModel.SaveNumericOption(bgHandler, presenter.DataSource, setting.Key, Convert.ToByte(setting.Value), userLink, true);
                                    break;

                                default:
                                    // Any other key throws, ending the loop. Settings earlier in
                                    // args.Settings have already been saved by then, and later
                                    // ones are not saved.
                                    throw new NotImplementedException();
                            }

                            // Сливаем ошибки
                            if (ssr_res != null && ssr_res.ErrorID != 0)
                            {
                                // The last non-zero ErrorID wins. Example: two settings failing
                                // with 3 and then 5 leave ErrorID 5, while the error tables of
                                // both are kept.
                                saveResult.ErrorID = ssr_res.ErrorID;
                                // The first error table is adopted as is. Later tables are merged
                                // into it with preserveChanges set to true, and their columns that
                                // the first table lacks are dropped because of
                                // MissingSchemaAction.Ignore.
                                if (saveResult.ReportOutputTable == null)
                                    saveResult.ReportOutputTable = ssr_res.ReportOutputTable;
                                else
                                    saveResult.ReportOutputTable.Merge(ssr_res.ReportOutputTable, true, MissingSchemaAction.Ignore);
                            }
                        }

                        result = null;
                        return true;
                    }).OnCompleted((s2, e2) => { if (saveResult.ErrorID != 0) baseView.ShowLogicErrors(saveResult); })
                .OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3); }));
        }

        public static void OpenSettings(DataSource dataSource, string group)
        {
            // The identifier always targets the current application user, resolved through the
            // given data source.
            SvodOptionsIdentifier identifier = new SvodOptionsIdentifier() { UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource) };
            // A null or empty group yields a null view state, so the presenter opens without a
            // preset group.
            SvodOptionsViewState state = string.IsNullOrEmpty(group) ? null : new SvodOptionsViewState(group);
            DomainProvider.ResolvePresenter<SvodOptionsPresenter>(dataSource, identifier, new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Modal)).BeginOpen(state);
        }
    }
}
