using Allabex.Core.Data;
using Allabex.DbClient;

namespace Allabex.Core.ServiceHelper
{
    /// <summary>
    /// Makes the arguments of a domain command: the given values, in the order the operation reads
    /// them, with the connection settings of the application's current connection.
    /// </summary>
    public static class CommandArgumentsBuilder
    {
        /// <summary>
        /// Settings of the application's current connection; set when the user has logged in.
        /// </summary>
        public static ConnectionSettings ConnectionSettings { get; set; }

        public static CommandArguments Create(params object[] arguments)
        {
            return new CommandArguments(ConnectionSettings) { Arguments = arguments };
        }
    }
}
