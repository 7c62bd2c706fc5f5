/*
 * Manages a user editing form: it merges the rows chosen in selection dialogs into the model's
 * tables and drives the form's open, reload and save steps. OnValuesSelectedAsync branches on the
 * selection's relation ID, adds rows to the group, role structure, EDS level or budget hierarchy
 * tables while skipping ones already present, and then tells the view which operation finished.
 * Save button handlers are attached to the model tables after open and reload and removed before a
 * reload starts. After a save it shows a confirmation or closes the form, then reloads in the
 * background any opened list presenter for the user type and, when the save produced an edit
 * request, the request list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    // SerializableDictionary<> of the selected rows (DictionaryList), not the one of Allabex.Utilities.Serialization
    using Allabex.Core.Collections;
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        /// <summary>
        /// Only the listed relation IDs do anything; an unmatched ID changes no data and sends no
        /// notification to the view.
        /// </summary>
        public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default)
        {
            switch (modifyingContext.RelationID)
            {
                case "SVOD_USER_GROUP_LIST":
                    foreach (SerializableDictionary<string> group in selectedValues)
                    {
                        Model.AddGroup(group);
                    }
                    await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "user_group_select_user" }, cancellationToken);
                    break;

                case "SVOD_USER_LIST":
                case "SUB_GROUPS":
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {
                        object linkUser = item["LINK_USER"];
                        // LINK_USER goes into the filter expression without quotes, so it must be
                        // numeric; a user already in TabRoleStructure is skipped, so picking them
                        // again adds no duplicate.
                        if (Model.TabRoleStructure.Select($"[LINK_USER] = {linkUser}").Length != 0)
                        {
                            continue;
                        }

                        DataRow row = Model.TabRoleStructure.NewRow();
                        row["LINK_USER"] = linkUser;
                        // TYPE is read through DictionaryUtils.GetValue with 0 passed as the
                        // default value.
                        row["TYPE"] = DictionaryUtils.GetValue<string, object, int>(item, "TYPE", 0);
                        row["USER"] = item["LOGIN"];
                        row["NOTE"] = item["NOTE"];
                        row["IS_MEMBER"] = true;
                        row["FIO"] = item["FIO"];
                        SvodConstants.FillEntityCloseCode(row);
                        Model.TabRoleStructure.Rows.Add(row);
                        // EndEdit is called after the row is in the table, so any pending edit on
                        // it is committed there.
                        row.EndEdit();
                    }
                    await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "select_sub_group_or_user" }, cancellationToken);
                    break;

                case "DICTIONARY_EDS_LEVEL":
                    foreach (SerializableDictionary<string> level in selectedValues)
                    {
                        // A level whose LINK_LEVEL already appears in EdsLevels is skipped, so
                        // each level is listed once.
                        if (Model.EdsLevels.Select($"[LINK_LEVEL] = {level["LINK_LEVEL"]}").Length != 0)
                        {
                            continue;
                        }

                        DataRow row = Model.EdsLevels.NewRow();
                        // LINK_RELATION is filled from SvodConstants.GetFakeLink, while LINK_USER
                        // ties the level to the edited user's link.
                        row["LINK_RELATION"] = SvodConstants.GetFakeLink();
                        row["LINK_LEVEL"] = level["LINK_LEVEL"];
                        row["LINK_USER"] = Model.OutcomeIdentifier.UserLink;
                        row["CODE"] = level["CODE"];
                        row["NAME"] = level["NAME"];
                        if (row.Table.Columns.Contains("ENTITY_CLOSE_CODE"))
                        {
                            // The code is the row count before this row is added: with 3 rows
                            // present, the first new row gets 3 and the next gets 4, since each
                            // add grows the count.
                            row["ENTITY_CLOSE_CODE"] = row.Table.Rows.Count;
                        }
                        Model.EdsLevels.Rows.Add(row);
                        row.EndEdit();
                        ((IBaseSvodView)View).SetEditState(true);
                    }
                    await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "DICTIONARY_EDS_LEVEL" }, cancellationToken);
                    break;

                case "BUDGET_HIERARCHY":
                {
                    // The context's Current value is either the row itself or an ENTITY_CLOSE_CODE
                    // value, which is then looked up in EdsLevelsForUser.
                    DataRow currentRow = modifyingContext.Current as DataRow
                        ?? DataSetUtils.SelectRow(Model.EdsLevelsForUser, $"ENTITY_CLOSE_CODE = {modifyingContext.Current}", "");
                    if (currentRow == null)
                    {
                        // With no row found, the first selected item is flagged ROW_NOT_FOUND so
                        // the caller can see it, and the view gets no notification.
                        DictionaryHelper.AddOrReplace(selectedValues[0], "ROW_NOT_FOUND", true);
                        break;
                    }

                    // The selected organization that matches the row's current LINK_ORGANIZATION
                    // is preferred, otherwise the first one; it is written into the current row,
                    // and every other selection becomes a copy of that row.
                    SerializableDictionary<string> forCurrentRow = (SerializableDictionary<string>)(
                        selectedValues.Find(item => Equals(item["LINK_ORGANIZATION"], currentRow["LINK_ORGANIZATION"]))
                        ?? selectedValues[0]);
                    currentRow["LINK_ORGANIZATION"] = forCurrentRow["LINK_ORGANIZATION"];
                    currentRow["code_organization"] = forCurrentRow["ORGANIZATION_CODE"];
                    currentRow["name_organization"] = forCurrentRow["ORGANIZATION_NAME_SHORT"];
                    currentRow.EndEdit();

                    foreach (SerializableDictionary<string> organization in selectedValues.Where(item => item != forCurrentRow))
                    {
                        // When the row has a level, an organization already paired with that level
                        // in EdsLevelsForUser is skipped; when LINK_LEVEL is empty, nothing is
                        // checked and every other organization gets a copy.
                        if (!Allabex.Utilities.Utils.IsNullOrDBNullOrEmpty(currentRow["LINK_LEVEL"])
                            && Model.EdsLevelsForUser.Select($"LINK_LEVEL = {currentRow["LINK_LEVEL"]} AND LINK_ORGANIZATION = {organization["LINK_ORGANIZATION"]}").Length != 0)
                        {
                            continue;
                        }

                        DataRow newRow = currentRow.Table.NewRow();
                        // All values are copied from the current row, then the relation link and
                        // the organization columns are overwritten, so the copy keeps the level
                        // and the other fields.
                        DataUtilities.CopyValues(newRow, currentRow);
                        newRow["link_relu"] = SvodConstants.GetFakeLink();
                        newRow["LINK_ORGANIZATION"] = organization["LINK_ORGANIZATION"];
                        newRow["code_organization"] = organization["ORGANIZATION_CODE"];
                        newRow["name_organization"] = organization["ORGANIZATION_NAME_SHORT"];
                        if (newRow.Table.Columns.Contains("ENTITY_CLOSE_CODE"))
                        {
                            newRow["ENTITY_CLOSE_CODE"] = newRow.Table.Rows.Count;
                        }
                        newRow.EndEdit();
                        // A row from NewRow stays detached after EndEdit, so this check adds each
                        // copy to the table exactly once.
                        if (newRow.RowState == DataRowState.Detached)
                        {
                            currentRow.Table.Rows.Add(newRow);
                        }
                    }
                    await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "eds_form_select_org" }, cancellationToken);
                    break;
                }

                case "load_form_access_for_organization":
                {
                    // Every value of every selected item is flattened into one list of ints: the
                    // items {A:5} and {B:7, C:9} give [5, 7, 9].
                    List<int> links = selectedValues
                        .Select(item => item.Values.ToList())
                        .Aggregate((list, objects) => list.Concat(objects).ToList())
                        .ConvertAll(value => Allabex.Utilities.Utils.ConvertToInt(value));
                    await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "load_form_access_for_organization", ObjectLinks = links }, cancellationToken);
                    break;
                }
            }
        }

        /// <summary>
        /// Handlers are attached after the base open, when the model tables it registers on are
        /// loaded.
        /// </summary>
        public override async Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default)
        {
            await base.OnOpened(viewState, cancellationToken);
            AddDataHandlers();
        }

        protected override Task<bool> OnReloadingAsync()
        {
            // Handlers are removed before the reload begins; OnReloaded attaches them again to the
            // model's tables once the base reload has finished.
            RemoveDataHandlers();
            return base.OnReloadingAsync();
        }

        public override async Task OnReloaded(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default)
        {
            await base.OnReloaded(completeState, viewState, cancellationToken);
            AddDataHandlers();
        }

        protected override async Task OnSavedAsync(CompleteState completeState, IViewState viewState, ISaveResult saveResult, CancellationToken cancellationToken = default)
        {
            await base.OnSavedAsync(completeState, viewState, saveResult, cancellationToken);

            // The cast assumes every save result passed here is an SvodSaveResult; any other type
            // throws an InvalidCastException.
            var svodSaveResult = (SvodSaveResult)saveResult;
            if (completeState == CompleteState.Success)
            {
                // Saves by procedures other than RA_USER_PERMISSION_SAVE that have ErrorID 0 leave
                // edit mode and show a confirmation; a permission save closes the form only when
                // the user was deleted.
                if (svodSaveResult.StoredProcedureName != "RA_USER_PERMISSION_SAVE")
                {
                    if (svodSaveResult.ErrorID == 0)
                    {
                        ((IBaseSvodView)View).SetEditState(false);
                        await ChooseBox.ShowAsync("Заявка сохранена", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information, cancellationToken);
                    }
                }
                else if (Model.IsDeletedUser)
                {
                    await View.CloseViewAsync(cancellationToken);
                }
            }

            // The parent list depends on the user type; any type not listed leaves the ID empty,
            // so no parent list is reloaded.
            string parentEntityId = string.Empty;
            switch (Model.UserType)
            {
                case UserTypes.Group:
                    parentEntityId = "SVOD_USER_GROUP_LIST";
                    break;
                case UserTypes.User:
                case UserTypes.Admin:
                case UserTypes.ExternalUser:
                    parentEntityId = "SVOD_USER_LIST";
                    break;
                case UserTypes.UserTemplate:
                case UserTypes.GroupTemplate:
                    parentEntityId = "SVOD_USER_TEMPLATE_LIST";
                    break;
            }

            if (!string.IsNullOrEmpty(parentEntityId))
            {
                var outcomeId = new BaseDictionaryIdentifier(BaseDictionaryOpenMode.Edit);
                // Only a list model already open in edit mode with the matching entity ID is
                // found; when none is open, nothing is reloaded.
                IModelKey parentKey = await ModelSeeker.FindModelKeyAsync<UserAdmModel>(
                    k => ModelKeyCompareUtils.OutcomeIDEquals(k, outcomeId)
                         && (StringWrapper)k.EntityID == (StringWrapper)new EntityIdentifier(parentEntityId),
                    null, cancellationToken);
                if (parentKey != null)
                {
                    UserAdmPresenter parentPresenter = await PresenterProvider.GetOpenedPresenterAsync<UserAdmPresenter>(parentKey, cancellationToken);
                    // The parent list reloads in background mode, so it picks up the saved user
                    // without being brought forward.
                    parentPresenter.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = ViewShowMode.Background }, null);
                }
            }

            DataSet data = Model.Outcome?.Data;
            // The request list is refreshed only when LINK_REQUEST holds a boxed int greater than
            // zero; DBNull or any other value type skips it.
            if (data != null
                && data.Tables.Contains("R_EDIT_REQUEST")
                && data.Tables["R_EDIT_REQUEST"].Rows.Count > 0
                && data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"] is int linkRequest
                && linkRequest > 0)
            {
                var outcomeId = new BaseDictionaryIdentifier(BaseDictionaryOpenMode.Edit);
                IModelKey requestListKey = await ModelSeeker.FindModelKeyAsync<UserAdmModel>(
                    k => ModelKeyCompareUtils.OutcomeIDEquals(k, outcomeId)
                         && (StringWrapper)k.EntityID == (StringWrapper)new EntityIdentifier("SVOD_USER_REQUEST_LIST"),
                    null, cancellationToken);
                if (requestListKey != null)
                {
                    UserAdmPresenter requestListPresenter = await PresenterProvider.GetOpenedPresenterAsync<UserAdmPresenter>(requestListKey, cancellationToken);
                    requestListPresenter.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = ViewShowMode.Background }, null);
                }
            }
        }

        /// <summary>
        /// Runs Model.ManageAdminRoleAsync inside the view context with a progress message; any
        /// exception is passed to ExceptionUtils.SaveAndShowError instead of being thrown to the
        /// caller.
        /// </summary>
        private async Task SetAdminRoleAsync(CancellationToken cancellationToken)
        {
            try
            {
                await TaskBuilder.FromAsync(new Func<CancellationToken, Task>(ct => Model.ManageAdminRoleAsync(ct)))
                    .RunInViewContext(ViewContext, "Выполнение операции...", (ViewContextOverride)null, (Func<Task>)null);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        private void AddDataHandlers()
        {
            // The cast requires the view to implement IActivateSaveButton.
            var saveButton = (IActivateSaveButton)View;

            var tables = new List<DataTable>
            {
                Model.TabUser,
                Model.TabUserGroups,
                Model.TabRoleStructure,
                Model.FormAccess
            };
            // TablesAndColumnsAccess is optional; when it is present, its first two tables are
            // watched too.
            if (Model.TablesAndColumnsAccess != null)
            {
                tables.Add(Model.TablesAndColumnsAccess.Tables[0]);
                tables.Add(Model.TablesAndColumnsAccess.Tables[1]);
            }
            tables.Add(Model.BudgetTreeAccess);
            tables.Add(Model.BudgetTreeAccessPeriod);
            tables.Add(Model.StatusesAccess);
            tables.Add(Model.DictAccess);
            tables.Add(Model.BPMSDivisionsAccess);
            tables.Add(Model.GroupRightTree);

            // Any table the model has not filled is null and is skipped.
            foreach (DataTable table in tables.Where(t => t != null))
            {
                // Each handler is removed before it is attached, so that calling this again should
                // not put a second handler on the same table.
                saveButton.RemoveSaveButtonHandler(table);
                saveButton.AttachSaveButtonHandler(table);
            }
        }
    }
}
