using System;
using System.Threading;
using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// Makes models of TModel for a data source: each call makes a new model with the factory (the
    /// container) and gives it the data source, outcome name and identifier.
    /// </summary>
    public class ModelProvider<TModel> where TModel : class
    {
        private readonly Func<TModel> m_factory;

        public ModelProvider(Func<TModel> factory)
        {
            m_factory = factory;
        }

        public TModel ResolveModel(DataSource dataSource, string outcomeName = null, object identifier = null, CancellationToken cancellationToken = default)
        {
            var model = m_factory();
            if (model is BaseModel baseModel)
                baseModel.Initialize(dataSource, outcomeName, identifier);
            return model;
        }

        /// <summary>
        /// A model tied to no data source; its calls name the data source they work on.
        /// </summary>
        public TModel ResolveModel()
        {
            return ResolveModel(null);
        }

        /// <summary>
        /// A model for the identifier of what it works on.
        /// </summary>
        public TModel ResolveModel(DataSource dataSource, Allabex.Core.Identifiers.IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return ResolveModel(dataSource, null, identifier, cancellationToken);
        }

        /// <summary>
        /// The same as the other overload, for callers that name the token ct.
        /// </summary>
        public TModel ResolveModel(DataSource dataSource, object outcomeInfo, object identifier, CancellationToken ct)
        {
            return ResolveModel(dataSource, outcomeInfo as string, identifier, ct);
        }
    }
}
