/*
 * Four overloads of BeforeBackgroundOperationAsync, chosen by the type of the access-object
 * argument, make sure a different set of user rights is in the model before the view continues:
 * dictionary access, form access, the group's tree rights and status-change access. Three of them
 * follow one pattern: when the model's table is missing, run its loader inside the view context
 * with a progress message, call AddDataHandlers, then call the view's
 * AfterBackgroundOperationAsync, or show the error through DataSource if any step throws. The tree
 * overload rebuilds its table on every call that has object links, carries pending edits across,
 * and reports to the view through AfterLoadGroupRightTreeAsync.
 */
#nullable disable
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.Sub;
using Allabex.Svod.DomainObjects.Admin;
using Allabex.Svod.Utils.Extensions;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.Abstract;
using Allabex.Svod.Views.Extensions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Utilities.Extensions;
using Allabex.WCF.Common;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.WCF.Extensions;
using ExceptionUtils = Allabex.Svod.Utils.Utils.ExceptionUtils;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
{
    protected override async Task BeforeBackgroundOperationAsync(
        ObjectGroupOperationEventArgs args,
        CancellationToken cancellationToken = default (CancellationToken),
        T_DIRECTIONS_ACCESS_OBJ accessObj = T_DIRECTIONS_ACCESS_OBJ.ALL)
    {
      // A loaded DictAccess table is never reloaded here; the view callback runs at once.
      if (this.Model.DictAccess == null)
      {
        try
        {
          await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync(new Func<CancellationToken, Task>(this.LoadDictionaryAccessAsync)), this.ViewContext, "Загрузка прав на справочники...", (ViewContextOverride) null, (Func<Task>) null);
          this.AddDataHandlers();
          await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
        }
        catch (Exception ex)
        {
          // After a failed load the view's AfterBackgroundOperationAsync is not called, so the
          // view gets no completion notice for this operation.
          ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при получении прав на справочники", ex);
        }
      }
      else
        await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
    }

    protected override async Task BeforeBackgroundOperationAsync(
        ObjectGroupOperationEventArgs args,
        CancellationToken cancellationToken,
        T_FORM_ACCESS_OBJ accessObj = T_FORM_ACCESS_OBJ.ALL)
    {
      // Object links force this branch even when FormAccess is loaded, because the rights for that
      // budget/organization pair may be missing.
      if (this.Model.FormAccess == null || args.ObjectLinks != null && args.ObjectLinks.Count != 0)
      {
        try
        {
          // Read before any loading so that, later, the edit state is reset only when the view had
          // no unsaved changes to begin with.
          bool haveChanges = ((IBaseSvodView) this.View).HaveChanges;
          if (this.Model.FormAccess == null)
            await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync(new Func<CancellationToken, Task>(this.LoadFormAccessAsync)), this.ViewContext, "Загрузка прав на формы...", (ViewContextOverride) null, (Func<Task>) null);
          // Only a list of exactly two links is read as a budget/organization pair, budget first.
          // Any other count skips the per-pair load. For links [5, 12] the filter is
          // "LINK_BUDGET=5 and LINK_ORGANIZATION=12".
          if (args.ObjectLinks != null && args.ObjectLinks.Count == 2)
          {
            int budgetLink = args.ObjectLinks[0];
            int organizationLink = args.ObjectLinks[1];
            // If that filter matches no rows, rights are fetched for just this pair. The loader
            // takes organization before budget, the reverse of the link order.
            if (this.Model.FormAccess.Select(string.Format("{0}={1} and {2}={3}", (object) "LINK_BUDGET", (object) budgetLink, (object) "LINK_ORGANIZATION", (object) organizationLink)).Length == 0)
              await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((Func<CancellationToken, Task>) (cancellToken => this.LoadFormAccessAsync(new int?(organizationLink), new int?(budgetLink), cancellToken))), this.ViewContext, "Загрузка прав на формы...", (ViewContextOverride) null, (Func<Task>) null);
          }
          this.AddDataHandlers();
          if (!haveChanges)
            ((IBaseSvodView) this.View).SetEditState(false);
          await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
        }
        catch (Exception ex)
        {
          ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при загрузке прав на формы", ex);
        }
      }
      else
        await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
    }

    protected override async Task BeforeBackgroundOperationAsync(
        ObjectGroupOperationEventArgs args,
        CancellationToken cancellationToken,
        T_TREE_ACCESS_OBJ accessObj = T_TREE_ACCESS_OBJ.ALL)
    {
      // Any non-null ObjectLinks, even an empty list, rebuilds the tree. No try/catch here, so
      // failures reach the caller.
      if (this.Model.GroupRightTree == null || args.ObjectLinks != null)
      {
        // Item2 becomes the new tree table. Item1 is passed unchanged to the view at the end.
        Tuple<DataTable, DataTable> tuple = await this.LoadTreeAsync(args, cancellationToken);
        DataTable dataTable1 = tuple.Item2;
        dataTable1.Columns.Add("IS_PERMIT", typeof (bool));
        DataTable dataTable2 = await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((Func<CancellationToken, Task<DataTable>>) (cancellationToken => this.LoadGroupRightsTreeAsync((int?) null, (int?) null, cancellationToken))), this.ViewContext, "Загрузка прав доступа к дереву для группы...", (ViewContextOverride) null, (Func<Task>) null);
        // The composite key lets Rows.Find look up a row by its budget/organization pair.
        dataTable2.PrimaryKey = new DataColumn[2]
        {
          dataTable2.Columns["LINK_BUDGET"],
          dataTable2.Columns["LINK_ORGANIZATION"]
        };
        foreach (DataRow row1 in (InternalDataCollectionBase) dataTable1.Rows)
        {
          int linkBudget = DataSetUtils.GetValue<int>(row1, "LINK_BUDGET");
          int linkOrganization = DataSetUtils.GetValue<int>(row1, "LINK_ORGANIZATION");
          object[] objArray = new object[2]
          {
            (object) linkBudget,
            (object) linkOrganization
          };
          DataRow dataRow = dataTable2.Rows.Find(objArray);
          // A pair is permitted only when the group-rights table has no row for it. If (3, 7) is
          // found there, IS_PERMIT is false.
          row1["IS_PERMIT"] = (object) (dataRow == null);
        }
        // Accepting here makes the computed flags the baseline, so GetChanges on this table later
        // returns only the user's edits.
        dataTable1.AcceptChanges();
        if (this.Model.GroupRightTree != null)
        {
          // Unsaved edits on the previous tree are replayed onto the new table, so a reload does
          // not drop them. Copied flags and added rows stay pending changes because they come
          // after AcceptChanges.
          DataTable changes = this.Model.GroupRightTree.GetChanges();
          if (changes != null)
          {
            foreach (DataRow changedRow in (InternalDataCollectionBase) changes.Rows)
            {
              int linkBudget = DataSetUtils.GetValue<int>(changedRow, "LINK_BUDGET");
              int linkOrganization = DataSetUtils.GetValue<int>(changedRow, "LINK_ORGANIZATION");
              DataRow[] dataRowArray = dataTable1.Select(string.Format("{0} = {1} AND {2} = {3}", (object) "LINK_ORGANIZATION", (object) linkOrganization, (object) "LINK_BUDGET", (object) linkBudget));
              if (dataRowArray.Length != 0)
              {
                foreach (DataRow dataRow in dataRowArray)
                  dataRow["IS_PERMIT"] = changedRow["IS_PERMIT"];
              }
              else
              {
                // A changed pair that is absent from the fresh tree is added as a new row with its
                // own LINK_HISTORY.
                DataRow dataRow = DataSetUtils.AddNewRow(dataTable1);
                dataRow["LINK_BUDGET"] = (object) linkBudget;
                dataRow["LINK_ORGANIZATION"] = (object) linkOrganization;
                dataRow["LINK_HISTORY"] = (object) DataSetUtils.GetValue<int>(changedRow, "LINK_HISTORY");
                dataRow["IS_PERMIT"] = changedRow["IS_PERMIT"];
              }
            }
            ((IActivateSaveButton) this.View).RemoveSaveButtonHandler(this.Model.GroupRightTree);
          }
        }
        // Assigned before AddDataHandlers, so the handlers are attached to the new table.
        this.Model.GroupRightTree = dataTable1;
        this.AddDataHandlers();
        // LINK_HISTORY for the view is taken from the first row of the new tree.
        int linkHistory = DataSetUtils.GetValue<int>(DataSetUtils.GetRow((DataTable) this.Model.GroupRightTree, 0), "LINK_HISTORY");
        await ((IBaseSvodView) this.View).AfterLoadGroupRightTreeAsync(tuple.Item1, linkHistory);
      }
    }

    protected override async Task BeforeBackgroundOperationAsync(
        ObjectGroupOperationEventArgs args,
        CancellationToken cancellationToken,
        T_STATUS_ACCESS_OBJ accessObj = T_STATUS_ACCESS_OBJ.ALL)
    {
      // As with dictionary access, status rights load only once and are never reloaded.
      if (this.Model.StatusesAccess == null)
      {
        try
        {
          await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync(new Func<CancellationToken, Task>(this.LoadStatusAccessAsync)), this.ViewContext, "Загрузка прав на смену статусов...", (ViewContextOverride) null, (Func<Task>) null);
          this.AddDataHandlers();
          await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
        }
        catch (Exception ex)
        {
          // The exception's own message is shown here, where the other overloads show fixed text.
          ExceptionUtils.SaveAndShowError(this.DataSource, ex.Message, ex);
        }
      }
      else
        await ((IBaseView) this.View).AfterBackgroundOperationAsync(args, cancellationToken);
    }
}
