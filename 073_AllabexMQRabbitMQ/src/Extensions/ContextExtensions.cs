/*
 * Builds a connection definition from the database user, server and name headers of a consumed
 * message's context.
 */
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Definitions;

namespace Allabex.MQ.RabbitMQ.Extensions
{
    public static class ContextExtensions
    {
        public static UserConnectionDefinition GetUserDefinition<T>(this ConsumerContext<T> context) where T : class
        {
            // A null context gives null rather than a definition, so callers must check the
            // result.
            if (context == null)
                return null;

            string dbUser = context.GetStringHeader("x-user-name");
            string dbServer = context.GetStringHeader("x-server-name");
            string dbName = context.GetStringHeader("x-database-name");

            return new UserConnectionDefinition(dbName, dbServer, dbUser);
        }
    }
}
