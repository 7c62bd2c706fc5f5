using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Makes the presenters of the application: a registered presenter class is made with the
    /// entity of its model (<see cref="KnownModelTypeAttribute"/>, <see cref="KnownEntityIDAttribute"/>)
    /// and gets a new model from the <see cref="ModelProvider"/>.
    /// </summary>
    public static class PresenterProvider
    {
        private static readonly List<Type> s_presenters = new List<Type>();

        public static void RegisterPresenter<T>()
        {
            Register(typeof(T));
        }

        /// <summary>
        /// Registers the presenter classes of the assembly (those with a
        /// <see cref="KnownModelTypeAttribute"/>) and its model classes.
        /// </summary>
        public static void RegisterPresenters(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && Attribute.IsDefined(type, typeof(KnownModelTypeAttribute), true))
                    Register(type);
            }
            ModelProvider.RegisterModels(assembly);
        }

        /// <summary>
        /// Registers the presenter and model classes of each of <paramref name="assemblies"/>.
        /// </summary>
        public static void RegisterPresenters(params Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
                RegisterPresenters(assembly);
        }

        private static Type s_importPresenterExtenderType;

        /// <summary>
        /// Sets the class that extends the import presenters in this host.
        /// </summary>
        public static void RegisterImportPresenterExtender<T>() where T : new()
        {
            s_importPresenterExtenderType = typeof(T);
        }

        /// <summary>
        /// The host's extender of the import presenter <paramref name="presenter"/>: a new object of the
        /// class set by <see cref="RegisterImportPresenterExtender{T}"/>, given the presenter when it
        /// takes one; null when the host set none or its class is no extender.
        /// </summary>
        public static Allabex.Core.DomainModels.IImportPresenterExtender ResolveImportPresenterExtender(object presenter)
        {
            var type = s_importPresenterExtenderType;
            if (type == null)
                return null;
            var constructor = presenter == null ? null : Array.Find(type.GetConstructors(), c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(presenter));
            var extender = constructor != null ? constructor.Invoke(new[] { presenter }) : Activator.CreateInstance(type);
            return extender as Allabex.Core.DomainModels.IImportPresenterExtender;
        }

        private static void Register(Type type)
        {
            lock (s_presenters)
            {
                if (!s_presenters.Contains(type))
                    s_presenters.Add(type);
            }
        }

        /// <summary>
        /// A new presenter of the registered class <typeparamref name="T"/> with a new model.
        /// </summary>
        public static T ResolvePresenter<T>() where T : class
        {
            lock (s_presenters)
            {
                if (!s_presenters.Contains(typeof(T)))
                    throw new InvalidOperationException(string.Format("Не зарегистрирован презентер {0}", typeof(T).Name));
            }
            var modelAttribute = (KnownModelTypeAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(KnownModelTypeAttribute), true);
            if (modelAttribute == null)
                return (T)Activator.CreateInstance(typeof(T), true);

            var entityAttribute = (KnownEntityIDAttribute)Attribute.GetCustomAttribute(modelAttribute.ModelType, typeof(KnownEntityIDAttribute), false);
            var presenter = (T)Activator.CreateInstance(typeof(T), entityAttribute == null ? null : entityAttribute.EntityID);
            var modelProperty = typeof(T).GetProperty("Model");
            if (modelProperty != null && modelProperty.CanWrite)
                modelProperty.SetValue(presenter, ModelProvider.ResolveModel(modelAttribute.ModelType), null);
            return presenter;
        }

        /// <summary>
        /// A new presenter of the registered class <typeparamref name="T"/> working on the data source
        /// <paramref name="dataSource"/> (set when the presenter has a DataSource of its type; null:
        /// the application's own).
        /// </summary>
        public static T ResolvePresenter<T>(object dataSource) where T : class
        {
            var presenter = ResolvePresenter<T>();
            var property = typeof(T).GetProperty("DataSource");
            if (dataSource != null && property != null && property.CanWrite && property.PropertyType.IsInstanceOfType(dataSource))
                property.SetValue(presenter, dataSource, null);
            return presenter;
        }

        /// <summary>
        /// The presenter of <typeparamref name="T"/> over <paramref name="dataSource"/>, opened in a frame of
        /// <paramref name="frameType"/> (changed by <paramref name="viewContextOverride"/>) and built for
        /// <paramref name="identifier"/> when it is an asynchronous presenter.
        /// </summary>
        public static async System.Threading.Tasks.Task<T> ResolvePresenterAsync<T>(object dataSource, Allabex.Core.Identifiers.IOutcomeIdentifier identifier,
            Allabex.Core.Views.Abstract.Frame.FrameType frameType = Allabex.Core.Views.Abstract.Frame.FrameType.Normal,
            Allabex.Core.Views.Abstract.ViewContext.ViewContextOverride viewContextOverride = null,
            System.Threading.CancellationToken token = default(System.Threading.CancellationToken)) where T : class
        {
            var presenter = ResolvePresenter<T>(dataSource);
            var asyncPresenter = presenter as IAsyncPresenter;
            if (asyncPresenter != null)
            {
                var viewContext = new Allabex.Core.Views.Abstract.ViewContext.FrameContext(frameType);
                if (viewContextOverride != null)
                    viewContextOverride.ApplyTo(viewContext);
                await asyncPresenter.OpenAsync(dataSource as Allabex.Core.Data.DataSource, viewContext, null, token);
                await asyncPresenter.BuildAsync(identifier, null, token);
            }
            return presenter;
        }

        private static Func<object, IPresenterExtender> s_extenderFactory;
        private static Func<Type, object> s_presenterFactory;

        /// <summary>
        /// Sets how the host makes presenters (its container) and extends each presenter it opens.
        /// </summary>
        public static void RegisterFactories(Func<Type, object> presenterFactory, Func<object, IPresenterExtender> extenderFactory)
        {
            s_presenterFactory = presenterFactory;
            s_extenderFactory = extenderFactory;
        }

        /// <summary>
        /// A new presenter of <paramref name="presenterType"/> made by the host's factory
        /// (<see cref="RegisterFactories"/>); without one, made with its parameterless constructor.
        /// </summary>
        public static object ResolvePresenter(Type presenterType)
        {
            var factory = s_presenterFactory;
            return factory == null ? Activator.CreateInstance(presenterType, true) : factory(presenterType);
        }

        /// <summary>
        /// A new presenter of the class <paramref name="presenterType"/> (a <see cref="Presenter"/>) made for the entity
        /// <paramref name="entityID"/>, working on <paramref name="dataSource"/> (null: the application's own).
        /// </summary>
        public static Presenter ResolvePresenter(Type presenterType, Allabex.Core.Data.DataSource dataSource, string entityID)
        {
            var presenter = (Presenter)Activator.CreateInstance(presenterType, entityID);
            if (dataSource != null)
                presenter.DataSource = dataSource;
            return presenter;
        }

        /// <summary>
        /// Sets how the host extends each presenter it opens.
        /// </summary>
        public static void RegisterPresenterExtender(Func<object, IPresenterExtender> extenderFactory)
        {
            s_extenderFactory = extenderFactory;
        }

        /// <summary>
        /// The host's extender of the presenter; null when the host registered none.
        /// </summary>
        public static IPresenterExtender ResolvePresenterExtender(object presenter)
        {
            var factory = s_extenderFactory;
            return factory == null ? null : factory(presenter);
        }
    }
}
