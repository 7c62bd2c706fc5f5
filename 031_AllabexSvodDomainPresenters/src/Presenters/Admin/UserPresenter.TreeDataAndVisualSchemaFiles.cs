/*
 * Loads the data behind the user form's organization and budget tree, and fetches the visual
 * schema file lists after a background operation. LoadDataAsync first gets all tree versions and
 * picks either the version passed in the event arguments or the one with the latest DATE. For that
 * version's end date it then loads budgets, organizations and organization types, merges them into
 * the tree rows and appends a placeholder row. AfterBackgroundOperationAsync loads the files of
 * both visual schema types unless the model already holds files, then hands control to the view.
 * Each load runs on a worker task through RunInViewContext with its own status message.
 */
using Allabex.Core;
using Allabex.Core.Data.Extensions;
using Allabex.Core.Data.Parameters;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters.ObjectAccess;
using Allabex.Core.Utils;
using Allabex.Svod.DomainControllers.Presenters.Utilitys;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Interfaces;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Abstract.UI;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Utils.Logging;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System;
using System.Data;
using System.Threading.Tasks;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainModels.Interfaces.Controllers.Utilities;
using Allabex.Svod.DomainObjects.Utility.WebServices.UploadService;
using Allabex.Core.DomainControllers.Presenters.ObjAccessPresenterD;
using Allabex.Utilities;
using Allabex.Services.Common;
using Allabex.Reports.Core;
using Allabex.Security.Signing;
using Allabex.DbClient.QueryBuilding;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    /// <summary>
    /// Презентер, реализует работу
    /// с формой пользователей
    /// </summary>
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
		/// <summary>
		/// Returns the versions table and the tree; the tree stays null when no version row is
		/// found, so callers must handle a null second item.
		/// </summary>
		private async Task<Tuple<DataTable, DataTable>> LoadDataAsync(ObjectGroupOperationEventArgs args)
		{
			DataTable tree = null;
			DateTime? date = null;

			DataTable versions = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.GetVersions()))
				.RunInViewContext(ViewContext, "Загрузка версий дерева организаций и бюджетов...");

			// Only the first object link is used as the version key, so links [15, 20] pick
			// version 15. Null or empty links give 0, which selects the newest version below.
			int versionLink = (args.ObjectLinks?.Count ?? 0) > 0 ? args.ObjectLinks[0] : 0;

			DataRow version;

			if (versionLink == 0)
			{
				// The empty filter takes every row, sorted by DATE descending, so the first row is
				// the newest version.
				version = versions.SelectRow(string.Empty, "[DATE] DESC");

				if (version != null)
				{
					versionLink = version.GetValue<int>("LINK_HISTORY");
					// A missing END_DATE falls back to the fixed date given, so date is set
					// whenever a version row exists.
					date = version.GetValue<DateTime>("END_DATE", new DateTime(2079, 1, 1));
				}
			}
			else
			{
				// If no row matches the link, date stays null and the whole tree load is skipped.
				version = versions.SelectRow($"[{"LINK_HISTORY"}] = {versionLink}");

				if (version != null)
				{
					date = version.GetValue<DateTime>("END_DATE", new DateTime(2079, 1, 1));
				}
			}

			if (date != null)
			{
				DataTable budgets = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.GetAllBudgets()))
					.RunInViewContext(ViewContext, "Загрузка справочника бюджетов...");

				DataTable organizations = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.GetAllOrganizations()))
					.RunInViewContext(ViewContext, "Загрузка справочника организаций...");

				DataTable organizationTypes = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.GetOrganizationTypes()))
					.RunInViewContext(ViewContext, "Загрузка справочника типов организаций...");

				tree = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.GetTreeData(versionLink, date.Value)))
					.RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");

				// FillTreeData reads the raw tree from GetTreeData, so it must run after that
				// call.
				tree = await TaskBuilder.FromAsync<DataTable>(ct => Task.Run(() => this.FillTreeData(tree, budgets, organizations, organizationTypes)))
					.RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");

				// The extra row carries the chosen versionLink and zero links, labelled as a new
				// budget and organization. Its columns must exist in the table FillTreeData
				// returns.
				DataRow newRow = tree.NewRow();
				newRow["LINK_BUDGET_HIERARCHY"] = 0;
				newRow["LINK_HISTORY"] = versionLink;
				newRow["ORDER"] = -1;
				newRow["TYPE"] = 1;
				newRow["LINK_ORGANIZATION"] = 0;
				newRow["LINK_BUDGET"] = 0;
				newRow["EXIST_FORM_PERMISSION"] = 0;
				newRow["BUDGET_CODE"] = "Новый бюджет";
				newRow["BUDGET_NAME"] = string.Empty;
				newRow["ORGANIZATION_CODE"] = string.Empty;
				newRow["ORGANIZATION_NAME"] = string.Empty;
				newRow["ORGANIZATION_NAME_SHORT"] = "Новая организация";
				tree.Rows.Add(newRow);
			}

			return Tuple.Create(versions, tree);
		}

		public async override Task AfterBackgroundOperationAsync(ObjectGroupOperationEventArgs args, System.Threading.CancellationToken cancellationToken)
		{
            // When the model already holds files, loading is skipped and the view continues at
            // once.
            if (Model.Files != null)
			{
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
                return;
            }

			try
			{
                await TaskBuilder.FromAsync(ct => Task.Run(() =>
				{
					// Both file lists are fetched inside one worker task under a single status
					// message.
					Document fileVisualSchemes = SvodDocumentTypes.VISUAL_SCHEMA_FILE_FORMS.GetFileDocuments();
					Document fileVisualSchemeFORMs = SvodDocumentTypes.VISUAL_SCHEMA_FILE_UNIREPS.GetFileDocuments();

					fileVisualSchemes.GetFile();
					fileVisualSchemeFORMs.GetFile();
				})).RunInViewContext(ViewContext, "Загрузка списка файлов...");

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
			catch (Exception ex)
			{
				// Errors from the loading or from the view's handler are saved and shown, not
				// rethrown, so the method ends normally.
				ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при загрузке списка файлов", ex);
			}
		}
    }
}
