namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Marks a class whose methods are tasks of the application (<see cref="TaskAttribute"/>); its
    /// instances are made by the container, not by a constructor without arguments.
    /// </summary>
    public interface IHaveTasks
    {
    }
}
