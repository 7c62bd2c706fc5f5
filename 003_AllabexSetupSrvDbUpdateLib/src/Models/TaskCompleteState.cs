namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// How an update task ended.
    /// </summary>
    public enum TaskCompleteState
    {
        exNotExecuted = 0,
        exCheckError = 1,
        exDBConnectionError = 2
    }
}
