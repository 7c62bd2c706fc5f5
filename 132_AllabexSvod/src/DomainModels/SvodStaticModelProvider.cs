using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// Makes the models the scheduled jobs and the static tasks work with, where no container
    /// gives them: a new model of the class registered for the model type (<see cref="ModelProvider"/>),
    /// given the data source and the identifier of what it works on (<see cref="ISvodStaticModel"/>).
    /// </summary>
    public static class SvodStaticModelProvider
    {
        public static Task<TModel> ResolveModelAsync<TModel>(DataSource dataSource, IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
            where TModel : class
        {
            cancellationToken.ThrowIfCancellationRequested();
            var model = (TModel)ModelProvider.ResolveModel(typeof(TModel));
            new Allabex.Core.DomainModels.Abstract.ModelProvider<TModel>(() => model).ResolveModel(dataSource, identifier, cancellationToken);
            (model as ISvodStaticModel)?.Initialize(dataSource, identifier);
            return Task.FromResult(model);
        }

        /// <summary>
        /// The same, for a model that reads the entity named <paramref name="outcomeName"/> (the code of
        /// its dictionary).
        /// </summary>
        public static Task<TModel> ResolveModelAsync<TModel>(DataSource dataSource, string outcomeName, IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
            where TModel : class
        {
            cancellationToken.ThrowIfCancellationRequested();
            var model = (TModel)ModelProvider.ResolveModel(typeof(TModel));
            new Allabex.Core.DomainModels.Abstract.ModelProvider<TModel>(() => model).ResolveModel(dataSource, outcomeName, identifier, cancellationToken);
            (model as ISvodStaticModel)?.Initialize(dataSource, identifier);
            return Task.FromResult(model);
        }
    }
}
