using System;
using System.Data;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy
{
    public class BudgetHierarchyPresenter : BaseSvodSimplePresenter<IBudgetHierarchyView, BudgetHierarchyModel>
    {
        public int ScheduledLink { get; set; }

        public DateTime ScheduledDate { get; set; }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.LoadBudgetTree += OnLoadBudgetTree;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadBudgetTree -= OnLoadBudgetTree;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Fills whichever of version and history link is missing from the other, then starts the
        /// update with both; if neither can be resolved, both stay null.
        /// </summary>
        private void OnLoadBudgetTree(IBudgetHierarchyView sender, OpenBudgetHierarchyTreeEventArgs args)
        {
            DataTable historyTable = SimpleModel.Outcome.HistoryTable;
            if (args.Version == null && args.LinkHistory == null)
            {
                //если нет ни версии, не истории ищем текущие
                DataRow[] row = historyTable.Select("[DATE]=MAX(DATE)");
                if (row.Length > 0)
                {
                    args.LinkHistory = (int?)row[0]["LINK_HISTORY"];
                    args.Version = (DateTime?)row[0]["DATE"];
                }
            }
            // A version date is mapped to the history row whose range contains it. This relies on
            // the history table's row order; it never sorts by date itself.
            if (args.Version!=null && args.LinkHistory==null)
            {
                //нашли версию - ищем историю и конец диапазона
                for (int i = 0; i < historyTable.Rows.Count; i++)
                {
                    // The first row only bounds from above: a version earlier than its date takes
                    // that row's link. An equal date falls through to the next rows; with a single
                    // row, a version at or after its date takes that row's link.
                    if (i == 0) //если первая версия проверяем только конец диапазона 
                    {
                        var dtend = (DateTime)historyTable.Rows[i]["DATE"];
                        if (DateTime.Compare(args.Version.Value, dtend) < 0)
                        {
                            args.LinkHistory = (int?)historyTable.Rows[i]["LINK_HISTORY"];
                            break;
                        }
                        if (historyTable.Rows.Count == 1)
                            args.LinkHistory = (int?)historyTable.Rows[i]["LINK_HISTORY"];
                        continue;
                    }
                    var dt1 = (DateTime)historyTable.Rows[i - 1]["DATE"];
                    var dt2 = (DateTime)historyTable.Rows[i]["DATE"];
                    // For a version in [previous date, current date) the previous row's link
                    // applies. With dates 1 Jan and 1 Mar, a version of 15 Feb takes the 1 Jan
                    // row.
                    if (DateTime.Compare(args.Version.Value, dt1) >= 0)
                    {
                        if (DateTime.Compare(args.Version.Value, dt2) < 0)
                            args.LinkHistory = (int?)historyTable.Rows[i - 1]["LINK_HISTORY"];
                    }
                    // A version at or after the last date takes the last row's link.
                    if (i == historyTable.Rows.Count - 1) //если последняя версия проверяем только смещение в начало диапазона
                        if (DateTime.Compare(args.Version.Value, dt2) >= 0)
                            args.LinkHistory = (int?)historyTable.Rows[i]["LINK_HISTORY"];

                }
            }
            // The version is taken from the first row with that link; if no row matches, the
            // version stays null.
            if (args.Version == null && args.LinkHistory != null)
            {
                var filter = string.Format("[LINK_HISTORY]={0}", args.LinkHistory);
                DataRow[] rows = historyTable.Select(filter);
                if (rows.Length > 0)
                    args.Version = (DateTime?)rows[0]["DATE"];
            }
            
            BeginUpdate(new BudgetHierarchyViewState(args.LinkHistory),
                new BudgetHierarchyIdentifier
                {
                    Link = args.LinkHistory,
                    Version = args.Version
                }, new IdentifierMerger<BudgetHierarchyIdentifier>((o1, o2) =>
                    {
                        o1.Link = o2.Link;
                        o1.Version = o2.Version;
                    }));
        }

        /// <summary>
        /// The link is cleared before the base reload, so a manual refresh does not reuse a stale
        /// link.
        /// </summary>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            //обнуляем линк связи, чтобы оно не использовалось когда мы обновляем страницу руккой
            ((BudgetHierarchyIdentifier)((Core.DomainModels.Abstract.ISimpleModel)args.OutcomeInfo).OutcomeIdentifier).Link = null;
            base.OnReloaded(sender, args);
        }
    }
}
