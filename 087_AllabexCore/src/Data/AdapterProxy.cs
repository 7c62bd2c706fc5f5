using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Runs the calls on an adapter made in this process (by the factory, that is the container),
    /// as the server does for a client. A named command is the adapter's public method of that
    /// name; its parameters get the connection settings, data source and arguments of the command
    /// arguments, the cancellation token, and the named arguments of the same names.
    /// </summary>
    public class AdapterProxy<TAdapter> : IProxy<TAdapter>
    {
        private readonly Func<TAdapter> m_factory;

        public AdapterProxy(Func<TAdapter> factory)
        {
            m_factory = factory;
        }

        public Task<TResult> ExecuteAsync<TResult>(Func<TAdapter, Task<TResult>> func, CancellationToken cancellationToken = default)
        {
            return func(m_factory());
        }

        public Task ExecuteAsync(Func<TAdapter, Task> action, CancellationToken cancellationToken = default)
        {
            return action(m_factory());
        }

        public Task<TResult> ExecuteAsync<TResult>(System.Linq.Expressions.Expression<Func<TAdapter, Task<TResult>>> expression, CancellationToken cancellationToken = default)
        {
            return expression.Compile()(m_factory());
        }

        public async Task<TResult> ExecuteAsync<TResult>(string commandName, object arguments, CancellationToken cancellationToken = default)
        {
            var commandArguments = (CommandArguments)arguments;
            var method = typeof(TAdapter).GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == commandName)
                         ?? throw new MissingMethodException(typeof(TAdapter).FullName, commandName);

            var values = method.GetParameters().Select(parameter => GetValue(parameter, commandArguments, cancellationToken)).ToArray();
            var result = method.Invoke(m_factory(), values);
            if (result is Task task)
            {
                await task.ConfigureAwait(false);
                result = task.GetType().GetProperty("Result")?.GetValue(task);
            }
            return (TResult)result;
        }

        private static object GetValue(ParameterInfo parameter, CommandArguments arguments, CancellationToken cancellationToken)
        {
            if (parameter.ParameterType == typeof(CancellationToken)) return cancellationToken;
            if (parameter.ParameterType == typeof(CommandArguments)) return arguments;
            if (parameter.ParameterType == typeof(ConnectionSettings)) return arguments.ConnectionSettings;
            if (parameter.ParameterType == typeof(DataSource)) return arguments.DataSource ?? new DataSource(arguments.ConnectionSettings);
            if (arguments.TryGetArgument(parameter.Name, out var value)) return value;
            return parameter.HasDefaultValue ? parameter.DefaultValue : null;
        }
    }
}
