namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// A computer whose task scheduler the user connected to.
    /// </summary>
    public class LocalTaskSchedulerService : LocalItem
    {
    }
}
