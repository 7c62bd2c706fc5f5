using System;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Autofac;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Makes the <typeparamref name="T"/> in a scope of its own whose adapter context is the given
    /// data source, so the adapters it reaches work on that database.
    /// </summary>
    public class ContextExecutor<T> : IContextExecutor<T>
    {
        private readonly ILifetimeScope m_scope;

        public ContextExecutor(ILifetimeScope scope)
        {
            m_scope = scope;
        }

        public async Task<TResult> ExecuteAsync<TResult>(DataSource dataSource, Func<T, Task<TResult>> func)
        {
            using (var scope = m_scope.BeginLifetimeScope(builder =>
                       builder.Register<IAdapterContext>(c => new AdapterContext(dataSource, c.Resolve<DbAccessProvider>()))))
            {
                return await func(scope.Resolve<T>()).ConfigureAwait(false);
            }
        }
    }
}
