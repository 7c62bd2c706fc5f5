using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The outcomes a model holds and the models it makes, as the presenters of the older kind ask their model for them.
    /// </summary>
    public static class BaseModelOutcomes
    {
        extension(IBaseModel model)
        {
            /// <summary>
            /// The keys of the outcomes the model holds: those a presenter of the older kind shows (its
            /// <see cref="Allabex.Core.DomainControllers.Abstract.Presenters.PresenterOutcomesModel"/>), else that of the identifier the
            /// model works on (<see cref="BaseModel.Identifier"/>); none when it works on none (or there is no model).
            /// </summary>
            public IEnumerable<ModelOutcomeInfoKey> OutcomeKeys
            {
                get
                {
                    var presenterOutcomes = model as Allabex.Core.DomainControllers.Abstract.Presenters.PresenterOutcomesModel;
                    if (presenterOutcomes != null)
                        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(presenterOutcomes.OutcomeIdentifiers, id => new ModelOutcomeInfoKey(id)));
                    var identifier = (model as BaseModel)?.Identifier as IOutcomeIdentifier;
                    return identifier == null ? Array.Empty<ModelOutcomeInfoKey>() : new[] { new ModelOutcomeInfoKey(identifier) };
                }
            }

            /// <summary>A new model of <typeparamref name="T"/> over the data source of the model (none: no data source).</summary>
            public T ResolveModel<T>() where T : class
            {
                return new ModelProvider<T>(() => (T)Allabex.Core.DomainControllers.ModelProvider.ResolveModel(typeof(T))).ResolveModel(model?.DataSource);
            }
        }
    }
}
