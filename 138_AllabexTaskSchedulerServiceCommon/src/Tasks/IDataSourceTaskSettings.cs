using Allabex.DbClient;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// Settings of a task that works on a database: the connection and the password the scheduler signs in with.
    /// </summary>
    public interface IDataSourceTaskSettings
    {
        ConnectionSettings ConnectionSettings { get; set; }

        string DecryptedPassword { get; set; }
    }
}
