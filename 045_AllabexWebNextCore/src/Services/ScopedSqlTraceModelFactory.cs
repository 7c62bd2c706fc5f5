/*
 * Builds an SqlTraceModel inside its own child Autofac lifetime scope and returns it wrapped so
 * that the scope lives exactly as long as the model's owner keeps it.
 */
using System;
using Autofac;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.SqlTrace;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.SQLAdmin;
using Allabex.Core.Registrations;

namespace Allabex.WebNext.Core.Services
{
    public class ScopedSqlTraceModelFactory : WebNext.Core.Controllers.IScopedSqlTraceModelFactory
    {
        private readonly ILifetimeScope m_containerScope;

        public ScopedSqlTraceModelFactory(ILifetimeScope containerScope)
        {
            m_containerScope = containerScope ?? throw new ArgumentNullException(nameof(containerScope));
        }

        public IOwned<SqlTraceModel> CreateModel(DataSource dataSource, SqlTraceIdentifier identifier)
        {
            // Each call opens a separate child scope, so services resolved for one model are tied
            // to that model rather than to the parent scope.
            var scope = m_containerScope.BeginLifetimeScope();
            try
            {
                var modelProvider = scope.Resolve<ModelProvider<SqlTraceModel>>();
                var model = modelProvider.ResolveModel(dataSource, identifier);
                // Ownership of the scope passes to the Owned instance, whose disposal ends the
                // scope and the services resolved in it.
                return new OwnedWrapper<SqlTraceModel>(new Autofac.Features.OwnedInstances.Owned<SqlTraceModel>(model, scope));
            }
            catch
            {
                // If resolving fails, nothing owns the scope yet, so it is disposed here before
                // the original exception is rethrown.
                scope.Dispose();
                throw;
            }
        }
    }
}
