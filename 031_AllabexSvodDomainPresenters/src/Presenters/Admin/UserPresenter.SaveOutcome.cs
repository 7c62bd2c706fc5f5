/*
 * After a save, reacts to the outcome in a fixed order. Base handling runs first. On the default
 * completion state, it either leaves edit mode and confirms a saved permission request, or closes
 * the view for a deleted user. It then picks a list entity from the model's user type, finds an
 * open admin list model for that entity in dictionary edit mode, and reloads that list's presenter
 * with show mode New. Last, if the outcome data carries an edit-request row with a positive link,
 * it reloads the request list the same way.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Admin.RequestViewStates;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Admin.RequestViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

/// <summary>
/// Представление, обображающее модель пользователя
/// </summary>
public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
{
    /// <inheritdoc />
    protected override async Task SaveOutcomeAsync(
        CompleteState completeState,
        IViewState viewState,
        ISaveResult saveResult,
        CancellationToken cancellationToken)
    {
        // The base outcome handling finishes before any of the follow-up steps below start.
        await base.SaveOutcomeAsync(
            completeState,
            viewState,
            saveResult,
            cancellationToken);

        // The cast requires the save result to be a SvodSaveResult; any other type throws
        // InvalidCastException here.
        var result = (SvodSaveResult)saveResult;
        // Only the default completion state gets the dialog or close step, while the list reloads
        // below run for every state.
        if (completeState == default)
        {
            // The permission-save procedure is checked first, so a matching save never reaches the
            // deleted-user close branch, even when ErrorID is nonzero.
            if (result.StoredProcedureName == "RA_USER_PERMISSION_SAVE")
            {
                // ErrorID zero is treated as success; any other value shows nothing and keeps the
                // edit state.
                if (result.ErrorID == 0)
                {
                    View.SetEditState(false);

                    await ChooseBox
                        .ShowAsync(
                            "Заявка сохранена",
                            "Внимание",
                            ChooseBoxButtons.OkOnly,
                            ChooseIcons.Exclamation,
                            cancellationToken);
                }
            }
            else if (Model.IsDeletedUser)
            {
                // Closing the view does not end the method, so the parent reloads below still run
                // and read Model.
                await View.CloseViewAsync(cancellationToken);
            }
        }

        // The id stays empty for user types not listed in the switch, which skips the parent
        // reload.
        var parentEntityId = string.Empty;
        switch (Model.UserType)
        {
            case UserTypes.Group:
                parentEntityId = "SVOD_USER_GROUP_LIST";
                break;
            case UserTypes.Person:
            case UserTypes.EODUser:
            case UserTypes.EODDepartmentUser:
                parentEntityId = "SVOD_USER_LIST";
                break;
            case UserTypes.TemplateDepartmentUser:
            case UserTypes.TemplateUser:
                parentEntityId = "SVOD_USER_TEMPLATE_LIST";
                break;
        }

        // Обновление родителя
        if (!string.IsNullOrEmpty(parentEntityId))
        {
            // The lookup needs both the edit-mode dictionary identifier and the entity id to
            // match; for example, a Group user looks for an admin model whose entity is
            // SVOD_USER_GROUP_LIST.
            var outcomeId = new Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier(BaseDictionaryOpenMode.Edit);
            var adminModelKey = await ModelSeeker.FindModelKeyAsync<UserAdmModel>(
                k => k.OutcomeIDEquals(outcomeId) && k.EntityID == new EntityIdentifier(parentEntityId),
                cancellationToken: cancellationToken);
            // A null key means no matching list model was found, so nothing is reloaded.
            if (adminModelKey != null)
            {
                var parent = await PresenterProvider.GetOpenedPresenterAsync<UserAdmPresenter>(
                    adminModelKey,
                    cancellationToken);
                await parent.ReloadAsync(
                    new Core.Views.Abstract.ViewContext.ViewContextOverride { ViewShowMode = Core.Views.Abstract.ViewContext.ViewShowMode.New },
                    cancellationToken: cancellationToken);
            }
        }

        // если пользователь из заявки, то обновляем заявку
        if (Model.Outcome?.Data?.Tables.Contains("R_EDIT_REQUEST") != true ||
            Model.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows.Count == 0)
        {
            // Returns when the outcome, its data, the R_EDIT_REQUEST table or its rows are
            // missing; the null-conditional chain makes any missing step compare unequal to true.
            return;
        }

        var linkRequest = Model.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"];
        // Only a boxed int above zero passes. A DBNull, a long or 0 in LINK_REQUEST returns here.
        if (linkRequest is not int idRequest || idRequest <= 0)
        {
            return;
        }

        {
            // This repeats the parent lookup with the entity fixed to the request list; idRequest
            // only gates this step and is not passed on.
            var outcomeId = new Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier(BaseDictionaryOpenMode.Edit);
            var adminModelKey = await ModelSeeker.FindModelKeyAsync<UserAdmModel>(
                k => k.OutcomeIDEquals(outcomeId) && k.EntityID == new EntityIdentifier("SVOD_USER_REQUEST_LIST"),
                cancellationToken: cancellationToken);
            if (adminModelKey != null)
            {
                var parent = await PresenterProvider.GetOpenedPresenterAsync<UserAdmPresenter>(
                    adminModelKey,
                    cancellationToken);
                await parent.ReloadAsync(
                    new Core.Views.Abstract.ViewContext.ViewContextOverride { ViewShowMode = Core.Views.Abstract.ViewContext.ViewShowMode.New },
                    cancellationToken: cancellationToken);
            }
        }
    }
}
