namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Gives the values of the arguments of a task run from it (by the names of the task's parameters).
    /// </summary>
    public interface ITaskArgumentsProvider
    {
        object GetArgumentValue(string argumentKey);
    }
}
