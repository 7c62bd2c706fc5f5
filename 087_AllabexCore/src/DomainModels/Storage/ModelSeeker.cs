using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// Finds the models of the open screens: each model is kept under its <see cref="ModelKey"/> from the
    /// time its screen opens (<see cref="Store"/>) until it closes (<see cref="Remove"/>). The searches
    /// look at the models of a type (and its subtypes), optionally of one entity and matching a condition
    /// on the key.
    /// </summary>
    public static class ModelSeeker
    {
        private static readonly Dictionary<ModelKey, object> s_models = new Dictionary<ModelKey, object>();
        private static readonly Dictionary<ModelKey, object> s_owners = new Dictionary<ModelKey, object>();

        /// <summary>Keeps <paramref name="model"/> under <paramref name="key"/> (replacing a model kept under it).</summary>
        public static void Store(ModelKey key, object model)
        {
            lock (s_models)
                s_models[key] = model;
        }

        /// <summary>
        /// Keeps <paramref name="model"/> under <paramref name="key"/> with the one that keeps it (the presenter
        /// of the screen that shows it; null: none).
        /// </summary>
        public static void Store(ModelKey key, object model, object owner)
        {
            lock (s_models)
            {
                s_models[key] = model;
                if (owner == null)
                    s_owners.Remove(key);
                else
                    s_owners[key] = owner;
            }
        }

        /// <summary>Forgets the model kept under <paramref name="key"/>.</summary>
        public static void Remove(ModelKey key)
        {
            lock (s_models)
            {
                s_models.Remove(key);
                s_owners.Remove(key);
            }
        }

        /// <summary>Whether a model is kept under <paramref name="key"/>.</summary>
        public static bool Contains(ModelKey key)
        {
            if (key == null)
                return false;
            lock (s_models)
                return s_models.ContainsKey(key);
        }

        /// <summary>The one that keeps the model under <paramref name="key"/>, as <typeparamref name="T"/>; null when none is.</summary>
        public static T FindOwner<T>(ModelKey key) where T : class
        {
            if (key == null)
                return null;
            lock (s_models)
            {
                object owner;
                return s_owners.TryGetValue(key, out owner) ? owner as T : null;
            }
        }

        /// <summary>Whether a model whose key matches <paramref name="match"/> is kept by one of type <typeparamref name="T"/>.</summary>
        public static bool IsOwned<T>(Predicate<ModelKey> match) where T : class
        {
            lock (s_models)
                return s_owners.Any(p => p.Value is T && match(p.Key));
        }

        /// <summary>
        /// Keys of the kept models of type <typeparamref name="T"/> (of the entity <paramref name="entityID"/>
        /// when given) whose key matches <paramref name="match"/> (all when null).
        /// </summary>
        public static List<ModelKey> FindModelKeys<T>(Predicate<ModelKey> match = null, string entityID = null) where T : class
        {
            lock (s_models)
            {
                return s_models.Where(p => p.Value is T
                                           && (entityID == null || (p.Key.EntityID != null && string.Equals(p.Key.EntityID.Value, entityID, StringComparison.InvariantCultureIgnoreCase)))
                                           && (match == null || match(p.Key)))
                               .Select(p => p.Key)
                               .ToList();
            }
        }

        /// <summary>The first key <see cref="FindModelKeys{T}"/> finds; null when none.</summary>
        public static ModelKey FindModelKey<T>(Predicate<ModelKey> match = null, string entityID = null) where T : class
        {
            return FindModelKeys<T>(match, entityID).FirstOrDefault();
        }

        /// <summary>The first key <see cref="FindModelKeys{T}"/> finds, for asynchronous callers; null when none.</summary>
        public static System.Threading.Tasks.Task<ModelKey> FindModelKeyAsync<T>(Predicate<ModelKey> match = null, string entityID = null,
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) where T : class
        {
            cancellationToken.ThrowIfCancellationRequested();
            return System.Threading.Tasks.Task.FromResult(FindModelKey<T>(match, entityID));
        }

        /// <summary>The model of type <typeparamref name="T"/> kept under <paramref name="key"/>; null when none.</summary>
        public static T FindModel<T>(ModelKey key) where T : class
        {
            if (key == null)
                return null;
            lock (s_models)
            {
                object model;
                return s_models.TryGetValue(key, out model) ? model as T : null;
            }
        }

        /// <summary>The model of the first key <see cref="FindModelKeys{T}"/> finds; null when none.</summary>
        public static T FindModel<T>(Predicate<ModelKey> match, string entityID = null) where T : class
        {
            return FindModel<T>(FindModelKey<T>(match, entityID));
        }

        /// <summary>The model <see cref="FindModel{T}(Predicate{ModelKey}, string)"/> finds, for asynchronous callers; null when none.</summary>
        public static System.Threading.Tasks.Task<T> FindModelAsync<T>(Predicate<ModelKey> match, string entityID = null,
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) where T : class
        {
            cancellationToken.ThrowIfCancellationRequested();
            return System.Threading.Tasks.Task.FromResult(FindModel<T>(match, entityID));
        }
    }
}
