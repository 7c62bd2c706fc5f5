/*
 * Prepares the database structure for each enabled format, then schedules one daily Quartz job,
 * LoadFias. SupportFormat 1 means FIAS only, 2 means GAR only, and any other value means both.
 */
using Quartz;
using Quartz.Impl;

namespace Allabex.ServiceFias.Jobs
{
    public class FiasSheduler
    {
        public static async void Start(ISchedulerFactory schedulerFactory)
        {
            // Structure creation happens before anything is scheduled: FIAS is skipped only for
            // format 2, and GAR only for format 1.
            if (ParametersConfig.SupportFormat != 2)
                CreateStructure.Create(ParametersConfig.FiasConfig.ConnectionString!);
            if (ParametersConfig.SupportFormat != 1)
                CreateStructure.Create(ParametersConfig.GarConfig.ConnectionString!);

            DateTime date;
            if (ParametersConfig.SupportFormat == 1)
                date = ParametersConfig.FiasConfig.SheduleTime;
            else if (ParametersConfig.SupportFormat == 2)
                date = ParametersConfig.GarConfig.SheduleTime;
            else
            {
                // Both formats share one trigger, so it uses the earliest time still ahead of now,
                // or else the earliest overall. For example, with 02:00 and 05:00 and now 03:00,
                // 05:00 is chosen; at 06:00, 02:00 is chosen.
                List<DateTime> timeSheduler = [ParametersConfig.FiasConfig.SheduleTime, ParametersConfig.GarConfig.SheduleTime];
                DateTime dataNow = DateTime.Now;
                var timelist = timeSheduler.Where(d => d > dataNow).OrderBy(d => d).ToList();
                if (timelist.Count == 0)
                    timelist = [.. timeSheduler.OrderBy(d => d)];
                date = timelist[0];
            }

            // The factory comes from the host's container, so LoadFias gets its loader from there.
            IScheduler sheduler = await schedulerFactory.GetScheduler();
            await sheduler.Start();
            IJobDetail job = JobBuilder.Create<LoadFias>().Build();
            // Only the hour and minute are kept, because DateBuilder.DateOf places them on the
            // current day; the trigger repeats every 24 hours.
            ITrigger trigger = TriggerBuilder.Create()
                .WithIdentity("trigger")
                .StartAt(DateBuilder.DateOf(date.Hour, date.Minute, 0))
                .WithSimpleSchedule(x => x
                .WithIntervalInHours(24)
                .RepeatForever())
                .Build();

            await sheduler.ScheduleJob(job, trigger);
        }
    }
}
