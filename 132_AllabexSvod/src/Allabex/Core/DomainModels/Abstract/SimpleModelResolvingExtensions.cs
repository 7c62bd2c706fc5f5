using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// The models a model opens beside itself, over its own data source.
    /// </summary>
    public static class SimpleModelResolvingExtensions
    {
        /// <summary>
        /// A new model of <typeparamref name="T"/> over the data source of <paramref name="model"/>, for
        /// <paramref name="identifier"/> (null: none), made as <see cref="SvodStaticModelProvider"/> makes it.
        /// </summary>
        public static T ResolveSimpleModel<T>(this ISimpleModel model, IOutcomeIdentifier identifier = null) where T : class
        {
            return SvodStaticModelProvider.ResolveModelAsync<T>(model.DataSource, null, identifier).GetAwaiter().GetResult();
        }
    }
}
