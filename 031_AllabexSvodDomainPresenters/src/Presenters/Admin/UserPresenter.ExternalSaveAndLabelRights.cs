/*
 * Adds three async overrides to UserPresenter. Each one runs a DataSource.CommonArchiver call
 * through TaskBuilder.FromAsync(...).RunInViewContext with a progress caption, then passes the
 * outcome to the view. Saving attaches the given object codes to the current user record,
 * identified by the User dictionary code and ViewContext.ObjectID. Initialization sets label
 * access rights and then registers data handlers. Each method catches exceptions and reports them
 * through ExceptionUtils.SaveAndShowError.
 */
using Allabex.Core.DomainObjects.Base;
using Allabex.Core.DomainObjects.Filter;
using Allabex.Core.DomainObjects.Iterators;
using Allabex.Core.Views.Multithreading;
using Allabex.DbClient;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.NamedQuery;
using Allabex.Svod.Utils.NamedQuery.Abstract;
using Allabex.Svod.Utils.NamedQuery.Dictionary.Reports;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
{

    protected async override Task ExternalSaveObjects(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
    {
        // A null or empty code list returns at once, so no background task starts and the view
        // gets no notification.
        if (args.ObjectCodes == null || args.ObjectCodes.Count == 0) return;

        try //Вложение файлов в отчет							
        {
            // Each object code becomes a value keyed by its own GetFakeLink() result, and this map
            // is what the archiver attaches.
            var filePathes = args.ObjectCodes.ToDictionary(f => { return Utils.Constants.SvodConstants.GetFakeLink(); }, f => f);

            SvodSaveResult saveResult =
                await TaskBuilder.FromAsync(async (cancellationToken) =>
                {
                    // The `as` cast turns any result that is not a SvodSaveResult into null, which
                    // the check below then skips.
                    return (await DataSource.CommonArchiver.AttachFilesToObjectBackground((int)SvodDictionaryObjectsCodes.User, ViewContext.ObjectID, filePathes) as SvodSaveResult);
                }
               ).
               RunInViewContext(ViewContext, "Сохранение файлов...").
               ConfigureAwait(true);

            // The view is told the operation finished before any save error is shown, whatever the
            // save result.
            await View.AfterBackgroundOperationAsync(args, cancellationToken);

            // Only a non-zero ErrorID is reported; a null result or ErrorID 0 ends the method
            // silently.
            if (saveResult != null && saveResult.ErrorID != 0)
                await View.OnOutcomeSavedAsync(saveResult, cancellationToken);


        }
        catch (Exception e)
        {
            ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при прикреплении файлов к отчету", e);
        }

    }


    /// <summary>
    /// Rights are set first, then handlers are added, then the view is notified; an exception in
    /// the rights call skips both later steps.
    /// </summary>
    protected async override Task AfterPresenterInitializedAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
    {
        try
        {
            await TaskBuilder.FromAsync(async (cancellationToken) =>
            {                
                await DataSource.CommonArchiver.SetAccessRights4Labels(5);
                
            }).
                           RunInViewContext(ViewContext, "Дерево организаций и бюджетов. Установка прав...").
                           ConfigureAwait(true);
       
            //Пользователи разные разделы:
            AddDataHandlers();

            await View.AfterBackgroundOperationAsync(args, cancellationToken);

        }
        catch (Exception e)
        {
            ExceptionUtils.SaveAndShowError(DataSource, e.Message, e);
        }

    }

    /// <summary>
    /// Просмотр иерархии прав на использование этикеток
    /// </summary>
    public async override Task OpenUsersList(OpenUsersListEventArgs args)
    {

        try
        {
            // The explicit string cast throws on a non-string result, and the catch below reports
            // that like any other error.
            string pagePath = await TaskBuilder.FromAsync(async (cancellationToken) =>
            {
                var res = (string)await DataSource.CommonArchiver.GetHierarchicalListApplyingToBudFin_ap();                
                return res;
            }).
                RunInViewContext(ViewContext, "Получение списка пользователей...").
                ConfigureAwait(true);

            // The returned string is passed to the view as the page path of an HTML protocol.
            View.ShowHtmlProtocol(pagePath, "Иерархия прав");

        }
        catch (Exception e)
        {
            ExceptionUtils.SaveAndShowError(DataSource, e.Message, e);
        }
    }
}
