/*
 * Handles the organization dictionary's group operations and save results. Merging starts a
 * selection with relation "ID_ORGANIZATION_MERGING", and GetSelectablePresenterKey in the other
 * part of the class opens the target picker. OnValuesSelected then runs the merge in the
 * background, reloads the list and shows the HTML protocol. OnSaved inspects the save's report
 * table and, for an administrator, offers to repeat a refused delete with ForceDelete set; the
 * next OnSaved clears that flag.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainModels.Tasks;
using System.Data;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public partial class OrganizationsDictionaryPresenter
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "MERGE_ORGANIZATIONS":
                    // With nothing selected the user is warned and no selection is started.
                    if (args.ObjectLinks == null || args.ObjectLinks.Count == 0)
                    {
                        ChooseBox.Show("Не выбрана ни одна организация", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Exclamation);
                        break;
                    }
                    // The selected links travel as Current, and both GetSelectablePresenterKey and
                    // OnValuesSelected cast Current to List<int>.
                    OnValuesSelecting(new SelectingViewEventArgs("ID_ORGANIZATION_MERGING", args.ObjectLinks));
                    break;
                case "FIND_ORG":
                    // Opens the calculation-to-organization links dictionary in its own window.
                    // Its grid is filtered on CODE_ORGANIZATION by the "GRID_FILTER" value, or by
                    // an empty string when none was passed.
                    var pres = this.ResolveSimplePresenter<DictionaryHeatRelCalcOrgPresenter>(new BaseDictionaryIdentifier(),  new FrameContext(FrameType.WINDOW) { FrameInfo = new FrameInfo() { Text = "Связи расчетов и организаций" } } );
                    pres.BeginOpen(new BaseDictionaryViewState() { GridColumnFilters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("CODE_ORGANIZATION", args.GetAdditional("GRID_FILTER", String.Empty)) } }, null);
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "ID_ORGANIZATION_MERGING":
                    // Only the first selected row is the merge target, and it must have a
                    // LINK_BUDGET. Otherwise an error is shown and View.Select below is skipped.
                    if (selectedValues[0]["LINK_BUDGET"] == (object)DBNull.Value)
                    {
                        ChooseBox.ShowError("Нельзя перемещать отчеты в организацию, которой нет в дереве.", "Внимание");
                        return;
                    }
                    int linkBudgetTo = Convert.ToInt32(selectedValues[0]["LINK_BUDGET"]);
                    int linkOrganizationsTo = Convert.ToInt32(selectedValues[0]["LINK_ORGANIZATION"]);
                    List<int> sourceOrganizations = (List<int>)modifyingContext.Current;
                    bool del = Convert.ToBoolean(selectedValues[0]["DEL_ORGS"]);
                    // Shared by the two delegates: the background call fills it and the completion
                    // handler reads it, showing the protocol only if it was set.
                    StringBuilder mergeResult = null;
                    BeginBackgroundCommand("Объединение организаций...",
                        BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                            {
                                result = null;
                                mergeResult = LoadDataModel2.GetOrganizationsMergeProtocol(bgHandler,
                                linkBudgetTo, linkOrganizationsTo, sourceOrganizations, del, new LoadDataContext2(DataSource, false));
                                return true;
                            })
                         .OnCompleted(delegate(object s2, CompleteState e2)
                            {
                                // The list is reloaded after a finished merge whether or not a
                                // protocol came back.
                                BeginReload();
                                if (mergeResult != null)
                                    View.ShowHtmlProtocol(mergeResult.ToString());
                            })
                         .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3))
                    );
                    break;
            }
            // Runs for every relation; for a merge it runs after BeginBackgroundCommand returns.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Cleared first, so a forced delete set further down covers only the single save it
            // starts.
            SimpleModel.ForceDelete = false;
            base.OnSaved(sender, args);

            SvodSaveResult res = args.SaveResult as SvodSaveResult;

            // Acts only when the result is a SvodSaveResult with at least one report row and the
            // current user is an administrator. Pending changes are rejected before the rows are
            // sorted.
            if (res != null && res.ReportOutputTable != null && (res.ReportOutputTable.Select().Count() > 0) && SvodApplication.CurrentUser.IsAdministrator)
            {
                ((((RelationalOutcome)(SimpleModel).Outcome).Data)).RejectChanges();

                List<Int32> UnauthorizedDelite = new List<int>();
                List<Int32> Delite = new List<int>();

                foreach (DataRow r in res.ReportOutputTable.Rows)
                {
                    int error = Convert.ToInt32(r["ERROR"]);
                    var linkOrgError = r["LINK_ERROR"].IsNullOrDBNullOrEmpty() ? 0 : Convert.ToInt32(r["LINK_ERROR"]);

                    switch (error)
                    {
                        // Codes -103 and -102 sort the reported links into two lists. Rows with
                        // other codes, or with an empty or zero LINK_ERROR, are ignored.
                        case -103:
                            if (linkOrgError != 0)
                                Delite.Add(linkOrgError);
                            break;
                        case -102:
                            if (linkOrgError != 0)
                                UnauthorizedDelite.Add(linkOrgError);
                            break;
                    }
                }
                // A link listed under both codes is dropped from the second list. For -102 links
                // 5, 7 and 9 and -103 link 7, the question is asked about 5 and 9.
                UnauthorizedDelite = UnauthorizedDelite.Except(Delite).ToList();

                if (UnauthorizedDelite.Count > 0)
                {
                    // Builds a filter such as "[LINK_ORGANIZATION] IN (5,7)" from the remaining
                    // links (the list read as a base dictionary keeps them in "link", as the model's save reads them).
                    DataTable list = ((RelationalOutcome)(SimpleModel.Outcome)).Data.Tables[0];
                    DataRow[] org = list.Select(string.Format("[{0}] IN ({1})", list.Columns.Contains("LINK_ORGANIZATION") ? "LINK_ORGANIZATION" : "link", StringHelper.ToString<int>(UnauthorizedDelite, ',')));

                    // Nothing is asked when none of the links is found in the table.
                    if (org.Count() > 0)
                    {
                        foreach (var o in org)
                            o.Delete();
                        // The rows are marked deleted before the question, and a "No" restores them
                        // without saving.
                        if (ChooseBox.Show("Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.YES)
                        {
                            // The repeated save comes back through this method, which clears
                            // ForceDelete first.
                            SimpleModel.ForceDelete = true;
                            BeginSave();
                        }
                        else
                        {
                            foreach (var o in org)
                                o.RejectChanges();
                        }
                    }
                }
            }
        }

    }
}
