/*
 * Runs the group operations of the user administration list as background commands and reacts on
 * the UI side when each one ends. BackgroundOperation routes by operation code. DELETE_USERS goes
 * to DeleteUsers, a fixed set of codes share one background command, and any other code falls back
 * to the base presenter. In that shared command the worker, the completion handler and the failure
 * handler each switch on the same captured code again. OnValuesSelected handles a template picked
 * from the list that GetSelectablePresenterKey opens for SHOW_USER_TEMPLATES, and re-enters
 * BackgroundOperation with an EXPORT_USERS request. DeleteUsers tags the model's outcome
 * identifier with a fresh Guid while deletion runs and clears it again when deletion succeeds.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.User;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    /// <summary>
    /// The attributes bind this presenter to the IUserAdmView view interface and the UserAdmModel
    /// model type, alongside the generic arguments of the dictionary presenter base class.
    /// </summary>
    [KnownViewType(typeof(IUserAdmView))]
    [KnownModelType(typeof(UserAdmModel))]
    public class UserAdmPresenter : BaseDictionaryPresenterTemplate<IUserAdmView, UserAdmModel>
    {
        /// <summary>
        /// Maps a relation requested by the view to the presenter that should open for selection.
        /// Only SHOW_USER_TEMPLATES is known: it opens another UserAdmPresenter on the dictionary
        /// coded SVOD_USER_TEMPLATE_LIST, whose selection later arrives in OnValuesSelected.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            string relationId = selectingViewArgs.RelationID;
            switch (relationId)
            {
                case "SHOW_USER_TEMPLATES":
                    return new SelectablePresenterKey(typeof(UserAdmPresenter), "SVOD_USER_TEMPLATE_LIST");
            }

            // Any other relation gets null here; the base implementation is not consulted, so no
            // fallback presenter opens.
            return null;
        }

        /// <summary>
        /// Dispatches a group operation on the selected users. Codes listed below start one shared
        /// background command, DELETE_USERS has its own flow, and unknown codes go to the base
        /// class.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string code = args.OperationCode;
            switch (code)
            {
                // Deletion is kept out of the shared command because it also needs a timer, a
                // tagged outcome identifier and a save notification.
                case "DELETE_USERS":
                    DeleteUsers(args.ObjectLinks);
                    break;
                case "USER_LIST_BLOCK_MENU":
                case "USER_LIST_BLOCK_USER":
                case "USER_LIST_RESTORE_USER":
                case "USER_LIST_BLOCK_LOGIN":
                case "USER_LIST_RESTORE_LOGIN":
                case "USER_LIST_CLEAR_RIGHTS":
                case "KILL_USERS":
                case "EXPORT_USER_TEMPLATES":
                case "EXPORT_USERS":
                case "CHECK_USERS_BEFORE_DELETE":
                    // The message only chooses the progress text shown while the command runs;
                    // every code in the outer case list has a text here, so it does not stay empty
                    // for these codes.
                    string message = string.Empty;

                    switch (args.OperationCode)
                    {
                        case "USER_LIST_BLOCK_MENU":
                        case "USER_LIST_BLOCK_USER":
                            message = "Блокирование пользователей...";
                            break;
                        case "USER_LIST_RESTORE_USER":
                            message = "Разблокирование пользователей...";
                            break;
                        case "USER_LIST_BLOCK_LOGIN":
                            message = "Блокирование логинов...";
                            break;
                        case "USER_LIST_RESTORE_LOGIN":
                            message = "Разблокирование логинов...";
                            break;
                        case "USER_LIST_CLEAR_RIGHTS":
                            message = "Очистка прав...";
                            break;
                        case "KILL_USERS":
                            message = "Удаление сеансов...";
                            break;
                        case "EXPORT_USER_TEMPLATES":
                            message = "Выгрузка шаблонов создания пользователей...";
                            break;
                        case "EXPORT_USERS":
                            message = "Выгрузка пользователей по шаблону...";
                            break;
                        case "CHECK_USERS_BEFORE_DELETE":
                            message = "Проверка возможности удаления пользователей...";
                            break;
                    }

                    // The lambdas capture args, so the worker and the completion handler read the
                    // same OperationCode. Their inner switches must cover the same codes as the
                    // outer case labels, or a code would start a command that does nothing.
                    BeginBackgroundCommand(message,
                                           BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler sender, out object result, object[] arguments) =>
                                                                                             {
                                                                                                 // Result starts as null, so codes that produce no
                                                                                                 // value (KILL_USERS, both exports, the delete check)
                                                                                                 // leave the handler's Result null.
                                                                                                 result = null;
                                                                                                 switch (args.OperationCode)
                                                                                                 {
                                                                                                     case "USER_LIST_BLOCK_MENU":
                                                                                                     case "USER_LIST_BLOCK_USER":
                                                                                                     case "USER_LIST_RESTORE_USER":
                                                                                                     case "USER_LIST_BLOCK_LOGIN":
                                                                                                     case "USER_LIST_RESTORE_LOGIN":
                                                                                                         // All five block and restore codes share LockUsers,
                                                                                                         // which receives the code itself to choose the
                                                                                                         // action, the object links and the handler's cancel
                                                                                                         // token. Its return value is read as an HtmlResult
                                                                                                         // on completion.
                                                                                                         result = SimpleModel.LockUsers(args.OperationCode,
                                                                                                                                        args.ObjectLinks,
                                                                                                                                        sender.CancelToken);
                                                                                                         break;
                                                                                                     case "USER_LIST_CLEAR_RIGHTS":
                                                                                                         // The caller must put a ClearUserRightsEventArgs in
                                                                                                         // Additional under CLEAR_USER_RIGHTS; the user list
                                                                                                         // and the four clear flags come from it, not from
                                                                                                         // args.ObjectLinks. When the key is missing the
                                                                                                         // default null is returned.
                                                                                                         var clearArgs = args.GetAdditional<ClearUserRightsEventArgs>("CLEAR_USER_RIGHTS", null);
                                                                                                         result = SimpleModel.ClearUserRights(sender,
                                                                                                                                              clearArgs.UserLinks,
                                                                                                                                              clearArgs.ClearBudgetTree,
                                                                                                                                              clearArgs.ClearDictions,
                                                                                                                                              clearArgs.ClearForms,
                                                                                                                                              clearArgs.ClearStatuses);
                                                                                                         break;
                                                                                                     case "KILL_USERS":
                                                                                                         // Logins come from Additional under LOGINS, not from
                                                                                                         // ObjectLinks. Each login is handled in turn, each
                                                                                                         // with a new LoadDataContext2 over the model's
                                                                                                         // dictionary data source.
                                                                                                         var logins = (args.GetAdditional<List<string>>("LOGINS", null));
                                                                                                         foreach (string login in logins)
                                                                                                         {
                                                                                                             LoadDataModel2.KillUser(sender, login, new LoadDataContext2(SimpleModel.DictionaryDataSource, false));
                                                                                                         }
                                                                                                         break;
                                                                                                     case "EXPORT_USER_TEMPLATES":
                                                                                                         {
                                                                                                             // SVOD_EXCHANGE_PATH gives the exchange folder; the
                                                                                                             // selected object links are the templates to write
                                                                                                             // there.
                                                                                                             string picturesPath = args.GetAdditional<string>("SVOD_EXCHANGE_PATH", null);

                                                                                                             UserModel2.SaveUserTemplates(sender,
                                                                                                                                          SimpleModel.DictionaryDataSource,
                                                                                                                                          args.ObjectLinks,
                                                                                                                                          picturesPath);
                                                                                                         }
                                                                                                         break;
                                                                                                     case "EXPORT_USERS":
                                                                                                         {
                                                                                                             string picturesPath = args.GetAdditional<string>("SVOD_EXCHANGE_PATH", null);
                                                                                                             // CODE carries the template login chosen in
                                                                                                             // OnValuesSelected, and ObjectLinks carries the
                                                                                                             // users to export with it.
                                                                                                             string templateCode = args.GetAdditional<string>("CODE", null);

                                                                                                             UserModel2.SaveUsersByTemplate(sender,
                                                                                                                                            SimpleModel.DictionaryDataSource,
                                                                                                                                            args.ObjectLinks,
                                                                                                                                            templateCode,
                                                                                                                                            picturesPath);
                                                                                                         }
                                                                                                         break;
                                                                                                     case "CHECK_USERS_BEFORE_DELETE":
                                                                                                         // The check result is handed back by replacing
                                                                                                         // args.Additional, since result stays null for this
                                                                                                         // code. The completion handler then passes the same
                                                                                                         // args to the view. Any earlier Additional entries
                                                                                                         // are dropped.
                                                                                                         List<string> usersWithEds = SimpleModel.CheckUsersBeforeDelete(sender, args.ObjectLinks);
                                                                                                         args.Additional = new SerializableDictionary<string>
                                                                                                             {
                                                                                                                 { "usersWithEds", usersWithEds }
                                                                                                             };
                                                                                                         break;
                                                                                                 }

                                                                                                 // The worker returns true in every branch, so
                                                                                                 // failures reach OnFailed only as exceptions.
                                                                                                 return true;
                                                                                             })
                                                             .OnCompleted((sender,
                                                                           completeState) =>
                                                                           {
                                                                               switch (args.OperationCode)
                                                                               {
                                                                                   case "USER_LIST_BLOCK_MENU":
                                                                                   case "USER_LIST_BLOCK_USER":
                                                                                   case "USER_LIST_RESTORE_USER":
                                                                                   case "USER_LIST_BLOCK_LOGIN":
                                                                                   case "USER_LIST_RESTORE_LOGIN":
                                                                                       {
                                                                                           // After a block or restore, the protocol is shown
                                                                                           // only when the result is an HtmlResult. The list is
                                                                                           // reloaded either way so the new lock state appears.
                                                                                           var htmlResult = ((IBackgroundHandler)sender).Result as HtmlResult;
                                                                                           if (htmlResult != null)
                                                                                           {
                                                                                               View.ShowHtmlProtocol(htmlResult.HtmlCode);
                                                                                           }

                                                                                           BeginReload();
                                                                                       }
                                                                                       break;
                                                                                   case "USER_LIST_CLEAR_RIGHTS":
                                                                                       {
                                                                                           var readResult = ((IBackgroundHandler)sender).Result as SvodSaveResult;
                                                                                           // The save result reaches the view only when ErrorID
                                                                                           // is non-zero. A zero ErrorID, or a result that is
                                                                                           // not an SvodSaveResult, shows nothing and does not
                                                                                           // reload the list.
                                                                                           if (readResult != null && readResult.ErrorID != 0)
                                                                                           {
                                                                                               View.OnOutcomeSaved(readResult);
                                                                                           }
                                                                                       }

                                                                                       break;
                                                                                   case "KILL_USERS":
                                                                                       // The success box appears whenever the command
                                                                                       // completes, without looking at any result.
                                                                                       ChooseBox.Show("Удаление пользователей из пула соединений выполнено успешно!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                                                                                       break;
                                                                                   case "EXPORT_USER_TEMPLATES":
                                                                                   case "EXPORT_USERS":
                                                                                       // Both export codes share this success message.
                                                                                       ChooseBox.Show("Выгрузка пользователей выполнена успешно!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                                                                                       break;
                                                                                   case "CHECK_USERS_BEFORE_DELETE":
                                                                                       // The view receives args holding usersWithEds and
                                                                                       // makes the follow-up decision about deletion.
                                                                                       View.AfterBackgroundOperation(args);
                                                                                       break;
                                                                               }
                                                                           })
                                                             .OnFailed((s4,
                                                                        e4) =>
                                                                       {
                                                                           // Any exception from the worker is passed with its
                                                                           // message to SaveAndShowSvodError.
                                                                           DomainModels.Tasks.Tasks.SaveAndShowSvodError(e4.Message, e4);
                                                                       }), null);
                    break;
                default:
                    // Codes not listed above, including unknown ones, use the base presenter's
                    // handling.
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Applies values chosen in a selection presenter. For SHOW_USER_TEMPLATES it starts an
        /// export of the previously chosen users under the picked template; every relation then
        /// reaches View.Select.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            string relationId = modifyingContext.RelationID;
            switch (relationId)
            {
                case "SHOW_USER_TEMPLATES":
                    {
                        // Current must be a SerializableDictionary holding SVOD_EXCHANGE_PATH and
                        // LINK_USER as a List<int>; the casts throw otherwise.
                        var context = ((SerializableDictionary<string, object>)modifyingContext.Current);

                        string picturesPath = context["SVOD_EXCHANGE_PATH"].ToString();
                        var links = (List<int>)context["LINK_USER"];
                        // Only the first selected row is used, and its LOGIN becomes the template
                        // code; an empty selection throws on index 0.
                        string templateCode = ((List<SerializableDictionary<string>>)selectedValues)[0]["LOGIN"].ToString();

                        // Re-entering BackgroundOperation reuses the EXPORT_USERS branch, which
                        // reads exactly these two Additional keys.
                        BackgroundOperation(new ObjectGroupOperationEventArgs
                            {
                                ObjectLinks = links,
                                OperationCode = "EXPORT_USERS",
                                Additional = new SerializableDictionary<string>
                                {
                                    { "SVOD_EXCHANGE_PATH", picturesPath },
                                    { "CODE", templateCode }
                                }
                            });
                    }
                    break;
            }

            // View.Select runs for every relation, right after the export command has been
            // started.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        #region Support

        /// <summary>
        ///   Отправить фоновую комманду, для удаления пользователей из базы.
        /// </summary>
        /// <param name="userLinks"> Коллекция линков пользователей, подлежаих к удалению. </param>
        private void DeleteUsers(List<int> userLinks)
        {
            // The timer lives for the whole deletion and is disposed in both the completion and
            // the failure handlers.
            System.Timers.Timer timer = CreateTimer();

            // A cloned identifier gets a new Guid and is set as the outcome identifier, so this
            // deletion run is marked while it lasts. The same Guid goes to the model's
            // DeleteUsers.
            var id = (BaseDictionaryIdentifier)SimpleModel.Identifier.Clone();
            id.Guid = Guid.NewGuid();

            SimpleModel.ModifyOutcomeIdentifier(id);

            BeginBackgroundCommand("Удаление пользователей...",
                                   BghInViewContextBuilder
                                       .FromBackgroundCommand((IBackgroundHandler sender2, out object result, object[] args2) =>
                                                                  {
                                                                      // The worker returns the model's result, which the
                                                                      // completion handler reads as an SvodSaveResult.
                                                                      result = SimpleModel.DeleteUsers(sender2, userLinks, id.Guid);
                                                                      return true;
                                                                  })
                                       .OnCompleted((sender3,
                                                     e2) =>
                                                        {
                                                            // On success the current identifier is cloned again
                                                            // with a null Guid and set back, removing the mark
                                                            // added before the command started.
                                                            id = (BaseDictionaryIdentifier)SimpleModel.Identifier.Clone();
                                                            id.Guid = null;
                                                            SimpleModel.ModifyOutcomeIdentifier(id);

                                                            DisposeTimer(timer);
                                                            // The result is cast directly, so a
                                                            // non-SvodSaveResult would throw here. OnSaved is
                                                            // raised with Success whatever the result contains.
                                                            var result = (SvodSaveResult)((IBackgroundHandler)sender3).Result;
                                                            OnSaved(this, new SaveCompleteEventArgs
                                                                {
                                                                    OutcomeInfo = SimpleModel,
                                                                    CompleteState = CompleteState.Success,
                                                                    SaveResult = result
                                                                });
                                                            ChooseBox.Show("Удаление пользователей завершено", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                                                            // The list reloads only after the confirmation box,
                                                            // so the deleted users disappear from it.
                                                            BeginReload();
                                                        })
                                       .OnProgress(OnProgress)
                                       .OnFailed((sender3,
                                                  e3) =>
                                                     {
                                                         // On failure the timer is disposed, the error is
                                                         // saved and shown, and the list reloads to show the
                                                         // state after the partial operation.
                                                         DisposeTimer(timer);
                                                         DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при удалении пользователей", e3);
                                                         BeginReload();
                                                     }), null);
        }

        #endregion
    }
}
