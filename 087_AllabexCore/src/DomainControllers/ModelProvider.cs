using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Makes the models the presenters work with. A presenter names its model type
    /// (<see cref="Abstract.KnownModelTypeAttribute"/>); an application may have registered a class
    /// derived from it, which is made instead.
    /// </summary>
    public static class ModelProvider
    {
        private static readonly List<Type> s_models = new List<Type>();

        /// <summary>
        /// With several registered classes for a model type, take the first; otherwise that is an
        /// error.
        /// </summary>
        public static bool ResolveFirstModel { get; set; }

        /// <summary>
        /// Registers the model classes of the assembly (those with a
        /// <see cref="Abstract.KnownEntityIDAttribute"/>).
        /// </summary>
        public static void RegisterModels(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && Attribute.IsDefined(type, typeof(Abstract.KnownEntityIDAttribute), false))
                {
                    lock (s_models)
                    {
                        if (!s_models.Contains(type))
                            s_models.Add(type);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the model class <typeparamref name="T"/>.
        /// </summary>
        public static void RegisterModel<T>()
        {
            lock (s_models)
            {
                if (!s_models.Contains(typeof(T)))
                    s_models.Add(typeof(T));
            }
        }

        /// <summary>
        /// Whether a class derived from the model type (or the type itself) is registered.
        /// </summary>
        public static bool IsRegistered(Type modelType)
        {
            lock (s_models)
                return s_models.Exists(modelType.IsAssignableFrom);
        }

        /// <summary>
        /// A new model for the model type: of a registered class derived from it, else of the type
        /// itself; a class with no parameterless constructor is made, as the container makes it, with
        /// each parameter of its constructor (its dependencies) made the same way; a factory of a dependency
        /// (<see cref="Func{TResult}"/>, as the container gives it) makes one the same way at each call.
        /// </summary>
        public static object ResolveModel(Type modelType)
        {
            if (modelType.IsGenericType && modelType.GetGenericTypeDefinition() == typeof(Func<>))
                return System.Linq.Expressions.Expression.Lambda(modelType, System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Call(
                    typeof(ModelProvider).GetMethod(nameof(ResolveModel), new[] { typeof(Type) }), System.Linq.Expressions.Expression.Constant(modelType.GetGenericArguments()[0])),
                    modelType.GetGenericArguments()[0])).Compile();
            var found = new List<Type>();
            lock (s_models)
            {
                foreach (var type in s_models)
                {
                    if (modelType.IsAssignableFrom(type))
                        found.Add(type);
                }
            }
            if (found.Count > 1 && !ResolveFirstModel)
                throw new InvalidOperationException(string.Format("Найдено несколько моделей типа {0}", modelType.Name));
            var modelClass = found.Count > 0 ? found[0] : modelType;
            var constructors = modelClass.GetConstructors();
            if (constructors.Length == 0 || Array.Exists(constructors, c => c.GetParameters().Length == 0))
                return Activator.CreateInstance(modelClass, true);
            return constructors[0].Invoke(Array.ConvertAll(constructors[0].GetParameters(), p => ResolveModel(p.ParameterType)));
        }
    }
}
