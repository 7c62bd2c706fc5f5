namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// A line for the task log; status also shows it as the task's status.
    /// </summary>
    public delegate void OnLogWrite(string message, bool status);
}
