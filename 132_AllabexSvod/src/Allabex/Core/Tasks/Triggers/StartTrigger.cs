namespace Allabex.Core.Tasks.Triggers
{
    /// <summary>
    /// The trigger that starts a task of the application when the application starts, as the
    /// tasks of its menus name it.
    /// </summary>
    public class StartTrigger : Allabex.Core.DomainModels.Triggers.StartTrigger
    {
    }
}
