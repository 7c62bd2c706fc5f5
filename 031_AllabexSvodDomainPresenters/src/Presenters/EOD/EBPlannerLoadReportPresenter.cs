/*
 * Builds the grid layout for the planner load report settings view. After the base presenter
 * finishes opening, it defines the same four columns twice, once as list-header columns and once
 * as grid band columns. It combines the two sets into a visual schema through
 * SvodEntity.GetVisualSchema. It then passes the view an entity that carries only that schema.
 */
using Allabex.Core.DomainControllers.Presenters.TaskScheduler;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Settings.Report.SavedForm;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD;

using Task = System.Threading.Tasks.Task;

public class EBPlannerLoadReportPresenter(Core.DomainControllers.Abstract.Presenters.BasePresenterDeps<IEBPlannerLoadReportView> deps)
    : TaskSettingsPresenter<EBLoadReportSettings, IEBPlannerLoadReportView>(deps)
{
    public override async Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default)
    {
       
        // This is awaited before the view is initialised, so the base presenter's opening work has
        // finished before View.Init receives the entity.
        await base.OnOpened(viewState, cancellationToken);

        // Each header column pairs a field name with its displayed title. The same four keys
        // reappear as band columns below.
        ListHeaderColumn[] columns =
        [
            new() { Field = "CHECKED", Title = "M" },
            new() { Field = "PERIOD_TYPE", Title = "Тип периода" },
            new() { Field = "PERIOD_NUMBER", Title = "Номер периода" },
            new() { Field = "YEAR", Title = "Год" }
        ];

        // All four band columns are visible and 200 wide. Their order values are 0, 1, 3 and 4,
        // copied into the grid settings exactly as written.
        GridSettingsBandColumn[] bandColumns =
        [
            new()
            {
                key = "CHECKED",
                header = "M",
                visibility = true,
                order = 0,
                width = 200
            },
            new()
            {
                key = "PERIOD_TYPE",
                header = "Тип периода",
                visibility = true,
                order = 1,
                width = 200
            },
            new()
            {
                key = "PERIOD_NUMBER",
                header = "Номер периода",
                visibility = true,
                order = 3,
                width = 200
            },
            new()
            {
                key = "YEAR",
                header = "Год",
                visibility = true,
                order = 4,
                width = 200
            }
        ];

        var listHeader = new ListHeader
        {
            Column = columns
        };

        var gridSettings = new GridSettings
        {
            Band = [new GridSettingsBand { Column = bandColumns }]
        };

        var visualSchema = SvodEntity.GetVisualSchema(listHeader, gridSettings);

        // Only the visual schema is set on the entity; no rows are loaded here.
        var entity = new SvodEntity() { VisualSchema = visualSchema };

        View.Init(entity);
    }
}
