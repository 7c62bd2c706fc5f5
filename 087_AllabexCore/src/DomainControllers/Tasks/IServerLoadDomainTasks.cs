namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The domain tasks a module runs when the application server loads; registered with <see cref="ServerLoadDomainTasks"/>.
    /// </summary>
    public interface IServerLoadDomainTasks
    {
    }
}
