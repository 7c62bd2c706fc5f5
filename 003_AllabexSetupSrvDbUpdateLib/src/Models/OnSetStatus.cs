namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// A new status line of the task.
    /// </summary>
    public delegate void OnSetStatus(string message);
}
