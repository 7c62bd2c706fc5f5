using System;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Makes simple presenters with their parent, identifier and view context, each with the
    /// extender its host registered.
    /// </summary>
    public static class DomainProvider
    {
        private static Func<SimplePresenter, ISimplePresenterExtender> s_extenderFactory;

        public static void RegisterSimplePresenterExtender(Func<SimplePresenter, ISimplePresenterExtender> extenderFactory)
        {
            s_extenderFactory = extenderFactory;
        }

        private static readonly System.Collections.Generic.List<Type> s_domainTypes = new System.Collections.Generic.List<Type>();

        /// <summary>
        /// Registers the simple presenter classes of <paramref name="assemblies"/>, each once.
        /// </summary>
        public static void RegisterDomainTypes(params System.Reflection.Assembly[] assemblies)
        {
            lock (s_domainTypes)
            {
                foreach (var assembly in assemblies)
                {
                    foreach (var type in assembly.GetTypes())
                    {
                        if (type.IsClass && !type.IsAbstract && typeof(SimplePresenter).IsAssignableFrom(type) && !s_domainTypes.Contains(type))
                            s_domainTypes.Add(type);
                    }
                }
            }
        }

        /// <summary>
        /// The presenter of type <typeparamref name="T"/> that shows <paramref name="identifier"/> over the data source
        /// <paramref name="parent"/> (its screen open, <see cref="Allabex.Core.DomainModels.Storage.ModelSeeker"/> keeping its model
        /// with it); else a new one with its parent, identifier and view context.
        /// </summary>
        public static T ResolvePresenter<T>(object parent, IOutcomeIdentifier identifier = null, ViewContext viewContext = null)
            where T : SimplePresenter, new()
        {
            var dataSource = parent as Allabex.Core.Data.DataSource;
            if (dataSource != null && identifier != null)
            {
                var opened = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(
                    Allabex.Core.DomainModels.Storage.ModelSeeker.FindModelKeys<object>(key => Equals(key.DataSource, dataSource) && Equals(key.OutcomeID, identifier)),
                    Allabex.Core.DomainModels.Storage.ModelSeeker.FindOwner<T>), p => p != null);
                if (opened != null)
                    return opened;
            }
            var presenter = new T
            {
                Parent = parent,
                Identifier = identifier,
                ViewContext = viewContext ?? new ViewContext()
            };
            var factory = s_extenderFactory;
            if (factory != null)
                presenter.Extender = factory(presenter);
            return presenter;
        }

        /// <summary>
        /// Makes a simple presenter of <paramref name="presenterType"/> with its parent, identifier and view context:
        /// through its parameterless constructor, else through the one that takes its model (the model made by
        /// <see cref="ModelProvider"/>).
        /// </summary>
        /// <summary>
        /// The presenter made for the entity (relation) <paramref name="relationID"/>, as <see cref="ResolvePresenter{T}(object, IOutcomeIdentifier, ViewContext)"/> makes it.
        /// </summary>
        public static T ResolvePresenter<T>(object parent, string relationID, IOutcomeIdentifier identifier = null, ViewContext viewContext = null)
            where T : SimplePresenter, new()
        {
            var presenter = ResolvePresenter<T>(parent, identifier, viewContext);
            presenter.RelationID = relationID;
            return presenter;
        }

        /// <summary>
        /// The presenter made without an outcome of its own, shown in <paramref name="viewContext"/>.
        /// </summary>
        public static T ResolvePresenter<T>(object parent, ViewContext viewContext)
            where T : SimplePresenter, new()
        {
            return ResolvePresenter<T>(parent, (IOutcomeIdentifier)null, viewContext);
        }

        /// <summary>
        /// The presenter made for the entity (relation) <paramref name="relationID"/>, shown in <paramref name="viewContext"/>.
        /// </summary>
        public static T ResolvePresenter<T>(object parent, string relationID, ViewContext viewContext)
            where T : SimplePresenter, new()
        {
            return ResolvePresenter<T>(parent, relationID, null, viewContext);
        }

        /// <summary>
        /// The presenter made without a parent (one the application opens itself), identifier or view context of its own.
        /// </summary>
        public static T ResolvePresenter<T>()
            where T : SimplePresenter, new()
        {
            return ResolvePresenter<T>(null, (IOutcomeIdentifier)null, null);
        }

        /// <summary>
        /// The presenter made over <paramref name="currentDataSource"/> for the entity <paramref name="entityID"/> and
        /// <paramref name="outcome"/>, as <see cref="ResolvePresenter{T}(object, string, IOutcomeIdentifier, ViewContext)"/> makes it.
        /// </summary>
        public static T ResolvePresenter<T>(Allabex.Core.Data.DataSource currentDataSource, string entityID, IOutcomeIdentifier outcome, ViewContext viewContext)
            where T : SimplePresenter, new()
        {
            return ResolvePresenter<T>((object)currentDataSource, entityID, outcome, viewContext);
        }

        public static SimplePresenter ResolvePresenter(Type presenterType, object parent, IOutcomeIdentifier identifier = null, ViewContext viewContext = null)
        {
            // the presenter holds its model, made over the parent's data source for the identifier
            var dataSource = parent as Allabex.Core.Data.DataSource ?? (parent as ISimplePresenter)?.DataSource;
            SimplePresenter presenter;
            var constructor = presenterType.GetConstructor(Type.EmptyTypes);
            if (constructor != null)
            {
                presenter = (SimplePresenter)constructor.Invoke(null);
            }
            else
            {
                constructor = System.Linq.Enumerable.FirstOrDefault(presenterType.GetConstructors(), c => c.GetParameters().Length == 1);
                if (constructor == null)
                    throw new InvalidOperationException(string.Format("Представитель {0} не создаётся ни без параметров, ни по модели", presenterType.Name));
                var model = ModelProvider.ResolveModel(constructor.GetParameters()[0].ParameterType);
                (model as Allabex.Core.DomainModels.Abstract.BaseModel)?.Initialize(dataSource, null, identifier);
                presenter = (SimplePresenter)constructor.Invoke(new[] { model });
            }
            presenter.ResolveModel(dataSource, identifier);
            presenter.Parent = parent;
            presenter.Identifier = identifier;
            presenter.ViewContext = viewContext ?? new ViewContext();
            var factory = s_extenderFactory;
            if (factory != null)
                presenter.Extender = factory(presenter);
            return presenter;
        }
    }
}
