/*
 * Loads and saves a SQL Server Agent job for an edit form, working on msdb through the argument's
 * connection. LoadOutcomeAsync reads three result sets by the job id taken from the identifier's
 * link, and the form edits them. SaveAsync writes the job back, then walks the schedule rows and
 * picks per row between detach, add, update or nothing by the id's sign and the del and upd flags.
 * CheckCommandAsync compiles a command on its own, without saving. The link must be a GUID string,
 * or Guid.Parse throws.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.DbAdmin.DomainObjects.Adapters
{
    /// <summary>
    /// A job of the server's agent (SQL Server: msdb) edited by the job form: table - the server's
    /// databases (dbid, name_db); table1 - the job with its first step (step_name, database_name,
    /// enabled, cmd); table2 - its schedules (sched_id, sched_name, enabled, del, upd and the
    /// sysschedules frequency and activity columns). The job is named by the identifier's link.
    /// </summary>
    public class ServerJobEditAdapter : BaseAdapter
    {
        /// <summary>
        /// Only the job's first step is read and later written. The left join keeps the job row
        /// when the job has no step, leaving the step columns null. del and upd start as 0 for the
        /// form to set.
        /// </summary>
        private const string LoadQuery = @"select database_id as dbid, name as name_db from sys.databases order by name;
select j.name as step_name, s.database_name, j.enabled, s.command as cmd
from msdb.dbo.sysjobs j left join msdb.dbo.sysjobsteps s on s.job_id = j.job_id and s.step_id = 1
where j.job_id = @job_id;
select sc.schedule_id as sched_id, sc.name as sched_name, sc.enabled, 0 as del, 0 as upd, sc.freq_type, sc.freq_interval,
    sc.freq_subday_type, sc.freq_subday_interval, sc.freq_relative_interval, sc.freq_recurrence_factor,
    sc.active_start_date, sc.active_start_time, sc.active_end_date, sc.active_end_time
from msdb.dbo.sysjobschedules js join msdb.dbo.sysschedules sc on sc.schedule_id = js.schedule_id
where js.job_id = @job_id
order by sc.schedule_id;";

        /// <summary>
        /// With noexec on, the server parses and compiles the command without running it, so its
        /// errors show but nothing changes.
        /// </summary>
        private const string CheckQuery = "declare @sql nvarchar(max) = N'set noexec on; ' + @command; exec sp_executesql @sql;";

        private const string SaveJobQuery = @"exec msdb.dbo.sp_update_job @job_id = @job_id, @new_name = @name, @enabled = @enabled;
exec msdb.dbo.sp_update_jobstep @job_id = @job_id, @step_id = 1, @database_name = @database_name, @command = @command;";

        private const string DeleteScheduleQuery = "exec msdb.dbo.sp_detach_schedule @job_id = @job_id, @schedule_id = @schedule_id, @delete_unused_schedule = 1;";

        private const string AddScheduleQuery = @"exec msdb.dbo.sp_add_jobschedule @job_id = @job_id, @name = @name, @enabled = @enabled,
    @freq_type = @freq_type, @freq_interval = @freq_interval, @freq_subday_type = @freq_subday_type, @freq_subday_interval = @freq_subday_interval,
    @freq_relative_interval = @freq_relative_interval, @freq_recurrence_factor = @freq_recurrence_factor,
    @active_start_date = @active_start_date, @active_end_date = @active_end_date, @active_start_time = @active_start_time, @active_end_time = @active_end_time;";

        private const string UpdateScheduleQuery = @"exec msdb.dbo.sp_update_schedule @schedule_id = @schedule_id, @new_name = @name, @enabled = @enabled,
    @freq_type = @freq_type, @freq_interval = @freq_interval, @freq_subday_type = @freq_subday_type, @freq_subday_interval = @freq_subday_interval,
    @freq_relative_interval = @freq_relative_interval, @freq_recurrence_factor = @freq_recurrence_factor,
    @active_start_date = @active_start_date, @active_end_date = @active_end_date, @active_start_time = @active_start_time, @active_end_time = @active_end_time;";

        private static readonly string[] ScheduleColumns =
        {
            "freq_type", "freq_interval", "freq_subday_type", "freq_subday_interval", "freq_relative_interval", "freq_recurrence_factor",
            "active_start_date", "active_end_date", "active_start_time", "active_end_time"
        };

        public ServerJobEditAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, DocumentEditIdentifier identifier, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            // SaveAsync later looks up the second and third result sets as table1 and table2, so
            // the order of the three selects must stay.
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text, LoadQuery, 0, cancellationToken,
                dbAccess.CreateParameter("@job_id", Guid.Parse(identifier.Link))).ConfigureAwait(false);
            return new DocumentEditOutcome { Data = data };
        }

        /// <summary>
        /// Compiles the job's command without running it; the result has an error with the server's
        /// message when the command does not compile.
        /// </summary>
        public async Task<SaveResult> CheckCommandAsync(CommandArguments arguments, string command, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            try
            {
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, CheckQuery, cancellationToken,
                    dbAccess.CreateParameter("@command", command)).ConfigureAwait(false);
            }
            catch (System.Data.Common.DbException ex)
            {
                // Only database errors become a result; cancellation and other exceptions leave
                // the method.
                return new SaveResult(true, ex.Message);
            }
            return new SaveResult(false, "Ошибок не найдено");
        }

        /// <summary>
        /// Saves the job's name, state, database and command, and its schedules: new ones (negative
        /// id) are added, ones marked del are detached and dropped, ones marked upd are changed.
        /// </summary>
        public async Task<SaveResult> SaveAsync(CommandArguments arguments, DocumentSaveIdentifier identifier, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = identifier.DocumentEditOutcome.Data;
            var jobId = Guid.Parse(identifier.Link);
            // The job row must exist. Its step_name column holds the job's name, because LoadQuery
            // aliases j.name that way.
            var job = data.Tables["table1"].Rows[0];
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, SaveJobQuery, cancellationToken,
                dbAccess.CreateParameter("@job_id", jobId),
                dbAccess.CreateParameter("@name", job["step_name"]),
                dbAccess.CreateParameter("@enabled", Convert.ToInt32(job["enabled"])),
                dbAccess.CreateParameter("@database_name", job["database_name"]),
                dbAccess.CreateParameter("@command", job["cmd"])).ConfigureAwait(false);

            foreach (DataRow schedule in data.Tables["table2"].Rows)
            {
                // The fields of a row removed from the DataTable can't be read, so such rows are
                // skipped and cause no server call.
                if (schedule.RowState == DataRowState.Deleted)
                    continue;
                var id = Convert.ToInt32(schedule["sched_id"]);
                // del is tested first, so a new row marked del is neither added nor detached.
                if (Convert.ToInt32(schedule["del"]) == 1)
                {
                    // Only saved schedules (positive id) exist on the server. For example, id 7
                    // with del 1 detaches schedule 7 and drops it when no other job uses it.
                    if (id > 0)
                        await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, DeleteScheduleQuery, cancellationToken,
                            dbAccess.CreateParameter("@job_id", jobId), dbAccess.CreateParameter("@schedule_id", id)).ConfigureAwait(false);
                }
                else if (id < 0 || Convert.ToInt32(schedule["upd"]) == 1)
                {
                    // A new row (for example id -1) is keyed by the job it is added to, and an
                    // existing row by its schedule id; each query uses only its own key.
                    var parameters = new System.Collections.Generic.List<System.Data.Common.DbParameter>
                    {
                        id < 0 ? dbAccess.CreateParameter("@job_id", jobId) : dbAccess.CreateParameter("@schedule_id", id),
                        dbAccess.CreateParameter("@name", schedule["sched_name"]),
                        dbAccess.CreateParameter("@enabled", Convert.ToInt32(schedule["enabled"]))
                    };
                    foreach (var column in ScheduleColumns)
                        parameters.Add(dbAccess.CreateParameter("@" + column, schedule[column]));
                    await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, id < 0 ? AddScheduleQuery : UpdateScheduleQuery,
                        cancellationToken, parameters.ToArray()).ConfigureAwait(false);
                }
            }
            // The job call and the schedule calls run one by one, so a failure part-way leaves the
            // earlier ones saved.
            return new SaveResult();
        }
    }
}
