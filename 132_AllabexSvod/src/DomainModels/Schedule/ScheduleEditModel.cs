using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Schedule
{
    /// <summary>
    /// The model of the schedule (timing) editor: its description, periods, users, forms and the
    /// nodes of the tree of organisations and budgets it covers. The changes are saved by
    /// dbo.save_timing (planner.sql).
    /// </summary>
    public class ScheduleEditModel : ISimpleModel
    {
        /// <summary>The names the saved tables get, in the order of the model's tables.</summary>
        private static readonly string[] TableNames = { "TIMING", "TIMING_PERIODS", "TIMING_USERS", "TIMING_FORMS", "TIMING_BUDGET_TREE" };

        public DataSource DataSource { get; set; }

        /// <summary>The entity of the list of the timings it saves (the planner's, PLANNER), named to the reload of that list after a save.</summary>
        public EntityIdentifier EntityID { get; set; } = new EntityIdentifier("PLANNER");

        public ScheduleEditIdentifier Identifier { get; set; }

        public DataTable ScheduleDescription { get; set; }

        public DataTable SchedulePeriods { get; set; }

        public DataTable ScheduleUsers { get; set; }

        public DataTable ScheduleForms { get; set; }

        public DataTable ScheduleBudgetTree { get; set; }

        /// <summary>Saves the changes of the schedule's tables (dbo.save_timing).</summary>
        public ISaveResult Save(object saveParameters)
        {
            var tables = new[] { ScheduleDescription, SchedulePeriods, ScheduleUsers, ScheduleForms, ScheduleBudgetTree };
            var changes = new DataSet();
            foreach (var table in tables)
            {
                var changed = table?.GetChanges();
                if (changed == null)
                    continue;
                changed.TableName = TableNames[Array.IndexOf(tables, table)];
                changes.Tables.Add(changed);
                SaveDataModel2.AddDeletedRows(changes, changed);
            }
            var result = SaveDataModel2.SaveDataAsync(DataSource, new SaveDataIdentifier2
            {
                StoredProcedure = "dbo.save_timing",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "timing_link", Identifier.ScheduleLink } },
                SaveData = changes
            }).GetAwaiter().GetResult();
            if (result.ErrorID == 0)
            {
                foreach (var table in tables)
                    table?.AcceptChanges();
            }
            return result;
        }
    }
}
