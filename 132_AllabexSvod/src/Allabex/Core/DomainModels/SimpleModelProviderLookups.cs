using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The models open now (kept in <see cref="ModelSeeker"/> under their keys), as the presenters
    /// ask <see cref="SimpleModelProvider"/> for them.
    /// </summary>
    public static class SimpleModelProviderLookups
    {
        extension(SimpleModelProvider)
        {
            /// <summary>The keys of the open models of type <typeparamref name="T"/>.</summary>
            public static List<ModelKey> GetModelKeys<T>() where T : class
            {
                return ModelSeeker.FindModelKeys<T>();
            }

            /// <summary>The open model of type <typeparamref name="T"/> under <paramref name="key"/>; null when there is none.</summary>
            public static T GetModel<T>(ModelKey key) where T : class
            {
                return ModelSeeker.FindModel<T>(key);
            }

            /// <summary>The first open model of type <typeparamref name="T"/> for the entity whose key matches; null when there is none.</summary>
            public static T GetModel<T>(EntityIdentifier entityID, Predicate<ModelKey> match) where T : class
            {
                return ModelSeeker.FindModel<T>(ModelSeeker.FindModelKey<T>(match, entityID == null ? null : entityID.Value));
            }

            /// <summary>
            /// A new model of type <typeparamref name="T"/> for <paramref name="identifier"/> over the data source
            /// <paramref name="parent"/> (made as <see cref="ResolveModel{T}(object, string, IOutcomeIdentifier)"/> makes it).
            /// </summary>
            public static T ResolveModel<T>(object parent, IOutcomeIdentifier identifier) where T : class
            {
                return ResolveModel<T>(parent, null, identifier);
            }

            /// <summary>
            /// A new model of type <typeparamref name="T"/> for the entity <paramref name="entityID"/> over the data source
            /// <paramref name="parent"/> (made as <see cref="ResolveModel{T}(object, string, IOutcomeIdentifier)"/> makes it).
            /// </summary>
            public static T ResolveModel<T>(object parent, string entityID) where T : class
            {
                return ResolveModel<T>(parent, entityID, null);
            }

            /// <summary>
            /// A new model of type <typeparamref name="T"/> for the entity <paramref name="entityID"/> and the outcome
            /// <paramref name="identifier"/> over the data source <paramref name="parent"/>: the model's constructor
            /// with the most parameters that all take one of these values (by type, in this order) makes it; a model
            /// with no such constructor is made with its dependencies and given them (<see cref="Allabex.Svod.DomainModels.SvodStaticModelProvider"/>).
            /// </summary>
            public static T ResolveModel<T>(object parent, string entityID, IOutcomeIdentifier identifier) where T : class
            {
                var values = new object[] { parent, entityID, identifier };
                foreach (var constructor in System.Linq.Enumerable.OrderByDescending(typeof(T).GetConstructors(), c => c.GetParameters().Length))
                {
                    var parameters = constructor.GetParameters();
                    if (parameters.Length == 0)
                        break;
                    var arguments = new object[parameters.Length];
                    var used = new bool[values.Length];
                    var matched = true;
                    for (int i = 0; i < parameters.Length && matched; i++)
                    {
                        matched = false;
                        for (int j = 0; j < values.Length; j++)
                        {
                            if (!used[j] && values[j] != null && parameters[i].ParameterType.IsInstanceOfType(values[j]))
                            {
                                arguments[i] = values[j];
                                used[j] = true;
                                matched = true;
                                break;
                            }
                        }
                    }
                    if (matched)
                        return (T)constructor.Invoke(arguments);
                }
                // one that takes none of them (its dependencies, or nothing) is made as the static tasks' models are
                return Allabex.Svod.DomainModels.SvodStaticModelProvider.ResolveModelAsync<T>(parent as Allabex.Core.Data.DataSource, entityID, identifier).GetAwaiter().GetResult();
            }

            /// <summary>The key of the first open model of type <typeparamref name="T"/> that matches; null when there is none.</summary>
            public static ModelKey FindModelKey<T>(Predicate<ModelKey> match) where T : class
            {
                return ModelSeeker.FindModelKey<T>(match);
            }
        }
    }
}
