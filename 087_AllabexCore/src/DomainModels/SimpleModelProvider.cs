using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Makes the simple models of the application; an application may register its own class in
    /// place of a framework model class.
    /// </summary>
    public static class SimpleModelProvider
    {
        private static readonly Dictionary<Type, Type> s_models = new Dictionary<Type, Type>();

        /// <summary>
        /// Models of <paramref name="modelType"/> are made as <paramref name="implementationType"/>.
        /// </summary>
        public static void RegisterModel(Type modelType, Type implementationType)
        {
            if (!modelType.IsAssignableFrom(implementationType))
                throw new ArgumentException(string.Format("{0} не является моделью {1}", implementationType.Name, modelType.Name), "implementationType");
            lock (s_models)
                s_models[modelType] = implementationType;
        }

        /// <summary>
        /// A new model of <typeparamref name="T"/> (or of the class registered for it), with no parent.
        /// </summary>
        public static T ResolveModel<T>() where T : class
        {
            return ResolveModel<T>(null);
        }

        /// <summary>
        /// A new model of <typeparamref name="T"/> (or of the class registered for it); a
        /// model class with a constructor of one argument gets <paramref name="parent"/>.
        /// </summary>
        public static T ResolveModel<T>(object parent) where T : class
        {
            Type type;
            lock (s_models)
            {
                if (!s_models.TryGetValue(typeof(T), out type))
                    type = typeof(T);
            }
            if (parent != null && type.GetConstructor(new[] { parent.GetType() }) != null)
                return (T)Activator.CreateInstance(type, parent);
            return (T)Activator.CreateInstance(type);
        }
    }
}
