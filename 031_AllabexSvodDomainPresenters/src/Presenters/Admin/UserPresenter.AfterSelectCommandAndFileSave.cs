/*
 * Merges the rows picked in selection dialogs of the user form into the model's tables, and runs
 * the file-save and operation tasks in the background. AfterSelectCommandAsync branches on the
 * relation id of the selection context and adds groups, role members, signature levels or
 * per-organization level rows. Except where no current level row is found, each branch then sends
 * the view an operation code so the view can refresh. SaveFilesAsync and ExecuteOperationAsync run
 * the matching *OnlyAsync methods through TaskBuilder in ViewContext with a progress caption, and
 * pass any exception to ExceptionUtils instead of rethrowing it.
 */
using Allabex.Svod.Collections;
using Allabex.DomainControllers.Abstract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.ExtMethods;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Extensions;
using Allabex.Svod.DomainControllers.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.Containers.Admin;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Tables;
using Allabex.Svod.Utils;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Helpers;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.Utils.Extensions.SvodSelectModifyingContext;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.UserPassword;
using Allabex.Core.Logging;
using Allabex.FileArchive.DomainObjects;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;
// SerializableDictionary<> of the selected rows (DictionaryList), not the one of Allabex.Utilities.Serialization
using Allabex.Core.Collections;

public partial class UserPresenter :
    BaseSvodPresenter<IUserView, UserModel>
{   
    /// <summary>
    /// Relation ids that match no case fall through the switch, so the model is left unchanged and
    /// the view gets no notification.
    /// </summary>
    protected override async Task AfterSelectCommandAsync(BaseSelectModifyingContext modifyingContext, DictionaryList selectedValues, CancellationToken cancellationToken = default)
    {
        switch (modifyingContext.RelationID)
        {
            // Нажатие на кнопку выбора указания пользователя
            case "SVOD_USER_GROUP_LIST":
                foreach (var row in selectedValues)
                {
                    Model.AddGroup(row);
                }

                // The view is notified once, after all the selected rows have been passed to
                // Model.AddGroup.
                await View.AfterBackgroundOperationAsync(
                    new ObjectGroupOperationEventArgs
                    {
                        OperationCode = "user_group_select_user"
                    },
                    cancellationToken
                );
                break;
            
            // Both relations add rows to TabRoleStructure in the same way.
            case "SVOD_USER_LIST":
            case "SUB_GROUPS":
                foreach (var row in selectedValues)
                {
                    var linkUser = row["LINK_USER"];

                    // A user whose LINK_USER is already in TabRoleStructure is skipped, so picking
                    // the same user twice yields one row. The link goes unquoted into the filter
                    // expression, so it is compared as a number.
                    if (Model.TabRoleStructure.Select($"[LINK_USER] = {linkUser}").Length == 0)
                    {
                        var roleRow = Model.TabRoleStructure.NewRow();
                        roleRow["LINK_USER"] = linkUser;
                        // TYPE is read through GetValue with 0 as the fallback value, while the
                        // other fields are read straight from the selected row.
                        roleRow["TYPE"] = row.GetValue("TYPE", 0);
                        roleRow["USER"] = row["LOGIN"];
                        roleRow["NOTE"] = row["NOTE"];
                        roleRow["IS_MEMBER"] = true;
                        roleRow["FIO"] = row["FIO"];
                        roleRow.FillEntityCloseCode();
                        
                        // The row is added to the table before EndEdit is called on it.
                        Model.TabRoleStructure.Rows.Add(roleRow);
                        roleRow.EndEdit();
                    }
                }

                await View.AfterBackgroundOperationAsync(
                    new ObjectGroupOperationEventArgs
                    {
                        OperationCode = "select_sub_group_or_user"
                    },
                    cancellationToken
                );
                break;

            // В form_profile
            // Нажатие на кнопку "Добавить уровень в" в разделе ЭП пользователя
            case "DICTIONARY_EDS_LEVEL":
                foreach (var row in selectedValues)
                {
                    // Levels are matched by LINK_LEVEL, so a level the user already has is not
                    // added a second time.
                    var uksRow = Model.EdsLevels
                        .Select($"[LINK_LEVEL] = {row["LINK_LEVEL"]}");

                    if (uksRow.Length == 0)
                    {
                        DataRow newRow = Model.EdsLevels.NewRow();
                        newRow["LINK_RELATION"] = SvodConstants.GetFakeLink();
                        newRow["LINK_LEVEL"] = row["LINK_LEVEL"];
                        newRow["LINK_USER"] = Model.OutcomeIdentifier.UserLink;
                        newRow["CODE"] = row["CODE"];
                        newRow["NAME"] = row["NAME"];

                        // The new row gets the row count from before it is added; with 3 existing
                        // rows it gets 3, and the table then holds 4 rows.
                        if (newRow.Table.Columns.Contains("ENTITY_CLOSE_CODE"))
                            newRow["ENTITY_CLOSE_CODE"] = newRow.Table.Rows.Count;

                        Model.EdsLevels.Rows.Add(newRow);
                        newRow.EndEdit();
                        // The form enters edit state only when a level was actually added, but the
                        // notification below is sent in either case.
                        View.SetEditState();
                    }
                }
                
                await View.AfterBackgroundOperationAsync(
                    new ObjectGroupOperationEventArgs
                    {
                        OperationCode = "DICTIONARY_EDS_LEVEL"
                    },
                    cancellationToken
                );
                break;

            // В form_eds
            // Нажатие на кнопку "Добавить идентификатор в" в Параметрах подписи пользователя 
            case "BUDGET_HIERARCHY":
                DataRow? edsLevelCurrentRow = modifyingContext.Current as DataRow ?? 
                                          Model.EdsLevelsForUser.SelectRow($"ENTITY_CLOSE_CODE = {modifyingContext.Current}"); 
                                              // Берём по id строки из грида форма пользователна EdsLevelsForUser, а не по id уровня ЭП
                if (edsLevelCurrentRow == null)
                {
                    // Вроде как может не быть выбранной строки
                    selectedValues[0].AddOrReplace("ROW_NOT_FOUND", true);
                    break;
                }

                // A selected row with the same organization as the current row is preferred, and
                // otherwise the first selected row is used. For example, with current organization
                // 5 and selected organizations 7 and 5, the row with 5 is used; with no current
                // organization, the row with 7 is used.
                SerializableDictionary<string> forCurrentRow = selectedValues.Find(row =>
                    !edsLevelCurrentRow["LINK_ORGANIZATION"].IsNullOrDBNullOrEmpty()
                    && ((Int64)row["LINK_ORGANIZATION"]) == ((Int64)edsLevelCurrentRow["LINK_ORGANIZATION"])) ?? selectedValues[0];

                // The current row takes the chosen organization's link, code and short name before
                // any copies are made, so every copy below starts from these updated values.
                edsLevelCurrentRow["LINK_ORGANIZATION"] = forCurrentRow["LINK_ORGANIZATION"];
                edsLevelCurrentRow["code_organization"] = forCurrentRow["ORGANIZATION_CODE"];
                edsLevelCurrentRow["name_organization"] = forCurrentRow["ORGANIZATION_NAME_SHORT"];
                edsLevelCurrentRow.EndEdit();

                // If the current row has no LINK_LEVEL, every selected row passes this filter,
                // including the one just written into the current row. Otherwise only
                // organizations not yet paired with that level in EdsLevelsForUser pass, and this
                // includes the organization just written into the current row.
                foreach(var row in selectedValues
                            .Where(row =>
                            {
                                return edsLevelCurrentRow["LINK_LEVEL"].IsNullOrDBNullOrEmpty()
                                    || Model.EdsLevelsForUser.Select($"LINK_LEVEL = {edsLevelCurrentRow["LINK_LEVEL"]} AND LINK_ORGANIZATION = {((Int64)row["LINK_ORGANIZATION"])}").Length == 0;
                            }))
                {
                    if (!edsLevelCurrentRow["LINK_LEVEL"].IsNullOrDBNullOrEmpty()
                        && Model.EdsLevelsForUser.Select($"LINK_LEVEL = {edsLevelCurrentRow["LINK_LEVEL"]} AND LINK_ORGANIZATION = {row["LINK_ORGANIZATION"]}").Length != 0)
                        continue;

                    DataRow newEdsLevelIdentifierRow = edsLevelCurrentRow.Table.NewRow();
                    // The copy takes every value of the current row, so it keeps the same level
                    // and user. Only link_relu and the organization fields are overwritten below.
                    DataUtilities.CopyValues(newEdsLevelIdentifierRow, edsLevelCurrentRow);

                    newEdsLevelIdentifierRow["link_relu"] = SvodConstants.GetFakeLink();
                    newEdsLevelIdentifierRow["LINK_ORGANIZATION"] = row["LINK_ORGANIZATION"];
                    newEdsLevelIdentifierRow["code_organization"] = row["ORGANIZATION_CODE"];
                    newEdsLevelIdentifierRow["name_organization"] = row["ORGANIZATION_NAME_SHORT"];

                    if (newEdsLevelIdentifierRow.Table.Columns.Contains("ENTITY_CLOSE_CODE"))
                        newEdsLevelIdentifierRow["ENTITY_CLOSE_CODE"] = newEdsLevelIdentifierRow.Table.Rows.Count;

                    newEdsLevelIdentifierRow.EndEdit();
                    // A row from NewRow stays detached until it is added, so this check adds each
                    // new copy once.
                    if (newEdsLevelIdentifierRow.RowState == DataRowState.Detached)
                    {
                        edsLevelCurrentRow.Table.Rows.Add(newEdsLevelIdentifierRow);
                    }
                }

                await View.AfterBackgroundOperationAsync(
                    new ObjectGroupOperationEventArgs
                    {
                        OperationCode = "eds_form_select_org"
                    },
                    cancellationToken
                );

                break;
            
            // В form_unit
            case "load_form_access_for_organization":
                // Each selected row yields five values in the order LINK_LEVEL, LINK_DEP,
                // LINK_ORGANIZATION, LINK_PROCESS, LINK_JOB. These are joined into one list and
                // parsed as Int32, so two selected rows give ten ints. Aggregate without a seed
                // throws on an empty selection, and Int32.Parse throws on any value whose text is
                // not an integer.
                var selectData = selectedValues
                    .Select(p => new List<Object> { p["LINK_LEVEL"],p.GetDictionaryValue("LINK_DEP"), p["LINK_ORGANIZATION"], p["LINK_PROCESS"], p.GetDictionaryValue("LINK_JOB")} )
                    .Aggregate((first, second) => first.AddRangeResult(second))
                    .ConvertAll(p => Int32.Parse(p.ToString()));

                await View.AfterBackgroundOperationAsync(
                    new ObjectGroupOperationEventArgs
                    {
                        OperationCode = "load_form_access_for_organization",
                        ObjectLinks = selectData
                    }, cancellationToken
                );

                break;
        }
    }

    private async Task SaveFilesAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // The save runs inside ViewContext under the caption shown. A non-null result with a
            // nonzero ErrorID is passed to the view as an outcome.
            var saveResult = await TaskBuilder.FromAsync(SaveFilesOnlyAsync)
                .RunInViewContext(ViewContext, "Сохранение файлов...");
            if (saveResult != null && saveResult.ErrorID != 0)
            {
                await View.OnOutcomeSavedAsync(saveResult, cancellationToken);
            }

            // The file list is reloaded even after a save that reported an error, and is skipped
            // only when an exception is thrown.
            await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs
            {
                OperationCode = "load_user_files"
            }, cancellationToken);
        }
        catch (Exception ex)
        {
            // The exception is handed to ExceptionUtils together with DataSource and not rethrown,
            // so the caller's await completes normally.
            Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при сохранении списка файлов", ex);
        }
        
    }

    private async Task ExecuteOperationAsync(CancellationToken cancellationToken=default)
    {
        try
        {
            // Any result from ExecuteOperationOnlyAsync is discarded, and the view gets no
            // notification from this method.
            await TaskBuilder.FromAsync(ExecuteOperationOnlyAsync)
                .RunInViewContext(ViewContext, "Выполнение операции...");
        }
        catch (Exception ex)
        {
            // The exception's own message is used as the error text, unlike SaveFilesAsync, which
            // uses a fixed text.
            Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
        }
    }
}
