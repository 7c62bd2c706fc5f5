using Allabex.Core.Data;

namespace Allabex.Core.ServiceHelper
{
    /// <summary>
    /// Runs the operations of the domain objects for the controllers and gives their results.
    /// The operations run in this process, against the connection their arguments carry.
    /// </summary>
    public static class DomainProxy<T>
    {
        public static T ExecuteCommand(DomainCommand<T> command, CommandArguments arguments)
        {
            return command(arguments);
        }
    }
}
