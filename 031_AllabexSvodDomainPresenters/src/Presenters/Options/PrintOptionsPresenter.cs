/*
 * Presenter for print options. It turns two view events into background commands: one replaces the
 * model's outcome tables with the print options stored for a saved form, and the other empties the
 * first outcome table and saves the model. It also opens user pickers, either a region-based list
 * or a users-and-groups list, with the links already held in SimpleModel.UsersLinks pre-checked.
 * When users come back, it rebuilds that list, writes a text summary into the first selected entry
 * and calls Store on the model. Each background command notifies the view through an After… method
 * on completion and reports failures through SaveAndShowSvodError with its own message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Meta;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.Options;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Options
{
    /// <summary>
    /// Представление для работы с параметрами печати
    /// </summary>
    public class PrintOptionsPresenter : BaseSvodSimplePresenter
        <IPrintOptionsView, PrintOptionsModel>
    {
        #region View

        #region Events

        /// <summary>
        /// The base subscription runs first here and the base unsubscription runs last in
        /// UnsubscribeFromViewEvents, mirroring each other. Handlers are added with +=, so every
        /// subscribe must be matched by an unsubscribe or the handlers will run more than once.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // загрузка параметров печати из сохраненной формы
            View.LoadOptions += View_LoadOptions;

            // удаление параметров печати по умолчанию
            View.DeleteDefaultOptions += View_DeleteDefaultOptions;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadOptions -= View_LoadOptions;
            View.DeleteDefaultOptions -= View_DeleteDefaultOptions;
            base.UnsubscribeFromViewEvents();
        }

        #endregion Events

        #region Handlers

        /// <summary>
        /// Загрузка параметров печати из сохраненной формы
        /// </summary>
        private void View_LoadOptions(IPrintOptionsView sender, LoadPrintOptionsEventArgs args)
        {
            // The load runs as a background command. If the identifier has no saved form, nothing
            // is read, but completion still calls View.AfterLoadOptions.
            BeginBackgroundCommand("Загрузка настроек...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        if (SimpleModel.Identifier.SavedForm != null)
                        {
                            // Options are read for the pair of the identifier's saved form link
                            // and the print form link carried by the event arguments.
                            DataTable printOptions = Svod.DomainModels.Abstract.LoadDataModel2.GetSavedFormPrintOptions(bghandler, SimpleModel.Identifier.SavedForm.SavedFormLink, args.PrintFormLink, new Svod.DomainModels.Abstract.LoadDataContext2(DataSource, true));
                            if (printOptions != null)
                            {
                                // Tables are cleared only after a non-null table has been
                                // returned, so the outcome then holds exactly one table at index
                                // 0. When nothing is returned, the existing tables stay untouched.
                                SimpleModel.Outcome.Data.Tables.Clear();
                                SimpleModel.Outcome.Data.Tables.Add(printOptions);
                            }
                        }
                        // The out parameter has to be assigned before the lambda returns; nothing
                        // is produced here, so it is set to null.
                        result = null;
                        return true;
                    }).OnCompleted((sender2, e2) => View.AfterLoadOptions())
                    .OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке настроек печати", e3); }));
        }

        /// <summary>
        /// Удаление параметров печати по умолчанию
        /// </summary>
        private void View_DeleteDefaultOptions(IPrintOptionsView sender, Core.Views.Events.ViewEventArgs args)
        {
            BeginBackgroundCommand("Удаление настроек по умолчанию",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                    {
                                        result = null;
                                        // The options are removed by clearing the rows of
                                        // Tables[0] and saving that empty table. This relies on
                                        // the options living in the first table, the slot
                                        // View_LoadOptions fills when it replaces the tables.
                                        SimpleModel.Outcome.Data.Tables[0].Clear();
                                        SimpleModel.Save(bghandler);

                                        return true;
                                    }).OnCompleted((s2, e2) => View.AfterDeleteDefaultOptions())
                                    .OnFailed((s3, e3) => { Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при удалении настроек печати по умолчанию", e3); }));
        }

        #endregion Handlers
        #endregion View

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Each picker returns a different SelectablePresenterKey. Both keys carry the current
            // UsersLinks as CheckedLinks, so previously chosen users appear already checked.
            switch (selectingViewEventArgs.RelationID)
            {
                // Выбор пользователей в виде дерева
                case "USERS_LIST_AS_GRID":
                    // The requested relation ID "USERS_LIST_AS_GRID" is swapped for
                    // "RPN_USERS_LIST_BY_REGION" in the key passed to the region-based presenter.
                    return new SelectablePresenterKey(typeof(UsersListByRegionPresenter), "RPN_USERS_LIST_BY_REGION", 
                                                      new DomainObjects.ModelIdentifiers.UsersListByRegionIdentifier()
                                                          {
                                                              CheckedLinks = SimpleModel.UsersLinks
                                                          }, new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Modal));

                // Выбор пользователей в виде списка
                // Надо фильтровать поддерживаемые календарем группы
                case "USERS_LIST":
                    // Outside CalendarView mode the filter list stays empty. In CalendarView two
                    // entries are formatted; the first, for example, becomes
                    // "~ROOT_DEFAULT_NAME_LENGTH=2".
                    List<string> filteredLinks = new List<string>();
                    if (SimpleModel.Identifier.Mode == PrintOptionsMode.CalendarView)
                    {
                        filteredLinks.Add(string.Format("~{0}=2", "ROOT_DEFAULT_NAME_LENGTH"));
                        filteredLinks.Add(string.Format("~{0}=Администратор", "ROOT_DEFAULT_NAME"));
                    }

                    // The users-and-groups picker uses the "SELECT" outcome schema and combines
                    // four mode flags: defined users, defined user groups, All and Root.
                    return new SelectablePresenterKey(typeof(Core.DomainControllers.Presenters.UsersGroupsPresenter), "USERS_LIST",
                                                              new Core.DomainObjects.OutcomeIdentifiers.UsersGroupsIdentifier()
                                                              {
                                                                  CheckedLinks = SimpleModel.UsersLinks,
                                                                  OutcomeSchemaID = "SELECT",
                                                                  Mode = Core.DomainObjects.OutcomeIdentifiers.UsersGroupsMode.DefinedUser |
                                                                    Core.DomainObjects.OutcomeIdentifiers.UsersGroupsMode.DefinedUserGroups |
                                                                    Core.DomainObjects.OutcomeIdentifiers.UsersGroupsMode.All |
                                                                    Core.DomainObjects.OutcomeIdentifiers.UsersGroupsMode.Root,
                                                                  FilteredLinks = filteredLinks
                                                              }, new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Modal));
            }
            // Relation IDs not handled above defer to the base presenter.
            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            // There is no default branch and the base method is not called, so selections for any
            // other relation ID are ignored.
            switch (modifyingContext.RelationID)
            {
                // Выбор пользователей в виде дерева
                // Выбор пользователей в виде списка
                case "USERS_LIST_AS_GRID":
                case "USERS_LIST":
                    // GetSelectedUids maps each selected user ID to a string array; only the first
                    // element of the array is used, as the display text.
                    Dictionary<int, string[]> selectedUsers = Core.DomainControllers.Presenters.SelectedUsersGroupsExtender.GetSelectedUids(selectedValues);

                    string users = String.Empty;
                    int usersCount = 0;
                    // UsersLinks is replaced rather than added to, so the new selection fully
                    // overwrites the previous one.
                    SimpleModel.UsersLinks = new List<string>();

                    // With no users resolved, the summary text stays empty and the count stays 0.
                    // Both are still written below.
                    if (selectedUsers != null && selectedUsers.Keys.Any())
                        foreach (KeyValuePair<int, string[]> selectedUser in selectedUsers)
                        {
                            string id = selectedUser.Key.ToString();
                            SimpleModel.UsersLinks.Add(id);

                            // Example: IDs 5 and 7 with display texts "A" and "B" give UsersLinks
                            // ["5","7"], users "A; B; " and a count of 2.
                            users += string.Format("{0}; ", selectedUser.Value[0]);
                            usersCount++;
                        }

                    // Both summaries are added to the first selected entry, so selectedValues must
                    // hold at least one entry even when no user was resolved.
                    selectedValues[0].Add("USERS_LIST", users);
                    selectedValues[0].Add("USERS", "Выбрано: " + usersCount);
                    SimpleModel.Store();
                    break;
            }
        }
    }
}
