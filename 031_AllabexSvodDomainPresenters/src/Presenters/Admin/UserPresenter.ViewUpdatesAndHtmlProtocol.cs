/*
 * Three private async helpers of the user presenter. The first adds users to a group from the
 * given object codes through the model, running inside the view's context, and then notifies the
 * view. The second applies column settings taken from the event's Additional data. The third loads
 * a user list report and renders it as an HTML protocol. The first two report any exception
 * through ExceptionUtils with DataSource instead of rethrowing it, while the third lets exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        private async Task UpdateView(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                // Добавляем пользователей в группу
                await TaskBuilder.FromAsync(async (ct) =>
                {
                    // The ct used here comes from TaskBuilder, not from the method's
                    // cancellationToken parameter.
                    await Model.AddGroupUsersFromExcelAsync(args.ObjectCodes, ct);
                }).RunInViewContext(ViewContext, "Добавление пользователей в группу...");

                // This is reached only after the group import completes, so an import failure
                // skips the view notification.
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception e)
            {
                ExceptionUtils.SaveAndShowError(DataSource, e.Message, e);
            }
        }

        private async Task UpdateColumnSettings(ObjectGroupOperationEventArgs args)
        {
            // Additional must be a Dictionary<string, object> holding "keyValues". This check sits
            // outside the try, so a missing key throws to the caller.
            if (((Dictionary<string, object>)args.Additional)["keyValues"] == null)
                return;

            var keyValues = (Dictionary<int, object>)((Dictionary<string, object>)args.Additional)["keyValues"];

            try
            {
                await TaskBuilder.FromAction(ct => View.UpdateColumnSettings(keyValues)).RunInViewContext(ViewContext, "Настройка столбцов...");
            }
            catch (Exception e)
            {
                ExceptionUtils.SaveAndShowError(DataSource, e.Message, e);
            }
        }

        private async Task<string> GetHtmlProtocol(OpenUsersListEventArgs args, CancellationToken ct)
        {
            var usersReportTable = await LoadDataProxy.GetUsersListAsync(DataSource, args.Mode, args.Date, args.TreeLinks, args.VersionLink, Model.OutcomeIdentifier.UserLink, ct);

            // The keys are the report table's column names and the values are their Russian
            // captions in the protocol.
            var columns = new Dictionary<string, string>()
            {
                { "LOGINAME", "Имя пользователя" },
                { "LEVEL", "Уровень" },
                { "IS_PERMIT", "Доступ" }
            };
            
            var user = await SvodUserAccessor.GetCurrentUserAsync(ct);
            // The current user's HtmlCustomCss is used to style the generated HTML.
            return SvodHtmlProtocol.GetHtmlProtocol(usersReportTable, columns, args.Text, user.HtmlCustomCss).ToString();
        }
    }
}
