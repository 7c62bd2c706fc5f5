namespace Allabex.TasksProvider.Interfaces
{
    /// <summary>
    /// General task interface.
    /// </summary>
    public interface ITask
    {
        /// <summary>
        /// The argument count, order and types are defined by each implementation; this interface
        /// enforces none.
        /// </summary>
        object Execute(params object[] arguments);
    }
}
