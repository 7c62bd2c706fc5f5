using System;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Makes the simple presenters a presenter (the parent) opens: for a relation (the entity the model is
    /// made for), an outcome identifier and a view context (null: a new one).
    /// </summary>
    public static class DomainResolvingMixin
    {
        public static T ResolveSimplePresenter<T>(this object parent) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, null, null, null);
        }

        public static T ResolveSimplePresenter<T>(this object parent, string relationID) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, relationID, null, null);
        }

        public static T ResolveSimplePresenter<T>(this object parent, IOutcomeIdentifier identifier) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, null, identifier, null);
        }

        public static T ResolveSimplePresenter<T>(this object parent, ViewContext viewContext) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, null, null, viewContext);
        }

        public static T ResolveSimplePresenter<T>(this object parent, IOutcomeIdentifier identifier, ViewContext viewContext) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, null, identifier, viewContext);
        }

        public static T ResolveSimplePresenter<T>(this object parent, string relationID, IOutcomeIdentifier identifier) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, relationID, identifier, null);
        }

        /// <summary>
        /// The presenter of type <typeparamref name="T"/> whose screen shows <paramref name="identifier"/> over the data source of
        /// <paramref name="parent"/> (the parent itself, or the data source of a presenter), as <see cref="DomainProvider"/> gives
        /// it; else a new one for the relation, identifier and view context.
        /// </summary>
        public static T ResolveSimplePresenter<T>(this object parent, string relationID, IOutcomeIdentifier identifier, ViewContext viewContext) where T : SimplePresenter
        {
            var dataSource = parent as DataSource ?? (parent as ISimplePresenter)?.DataSource;
            var opened = dataSource == null || identifier == null ? null : System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(
                ModelSeeker.FindModelKeys<object>(key => Equals(key.DataSource, dataSource) && Equals(key.OutcomeID, identifier)), ModelSeeker.FindOwner<T>), p => p != null);
            if (opened != null)
                return opened;
            var presenter = (T)DomainProvider.ResolvePresenter(typeof(T), parent, identifier, viewContext);
            presenter.RelationID = relationID;
            return presenter;
        }

        public static T ResolveSimplePresenter<T>(this object parent, string relationID, ViewContext viewContext) where T : SimplePresenter
        {
            return ResolveSimplePresenter<T>(parent, relationID, null, viewContext);
        }

        /// <summary>
        /// The presenter <typeparamref name="T"/> a presenter (the parent) or a data source opens: a simple presenter as
        /// <see cref="ResolveSimplePresenter{T}(object, string, IOutcomeIdentifier, ViewContext)"/> makes it; a presenter
        /// of the older kind made for its entity (<paramref name="relationID"/>; null: the entity of its model) through
        /// the <see cref="PresenterProvider"/>, over the data source of the parent.
        /// </summary>
        public static T ResolvePresenter<T>(this object parent, string relationID, IOutcomeIdentifier identifier, ViewContext viewContext) where T : class
        {
            if (typeof(SimplePresenter).IsAssignableFrom(typeof(T)))
            {
                var simplePresenter = DomainProvider.ResolvePresenter(typeof(T), parent, identifier, viewContext);
                simplePresenter.RelationID = relationID;
                return (T)(object)simplePresenter;
            }
            var dataSource = parent as DataSource ?? (parent as IPresenter)?.DataSource;
            T presenter;
            if (relationID == null)
            {
                presenter = PresenterProvider.ResolvePresenter<T>(dataSource);
            }
            else
            {
                presenter = (T)Activator.CreateInstance(typeof(T), relationID);
                var property = typeof(T).GetProperty("DataSource");
                if (dataSource != null && property != null && property.CanWrite)
                    property.SetValue(presenter, dataSource, null);
            }
            var olderPresenter = presenter as Presenter;
            if (olderPresenter != null && viewContext != null)
                olderPresenter.ViewContext = viewContext;
            return presenter;
        }

        public static T ResolvePresenter<T>(this object parent) where T : class
        {
            return ResolvePresenter<T>(parent, null, null, null);
        }

        public static T ResolvePresenter<T>(this object parent, string relationID) where T : class
        {
            return ResolvePresenter<T>(parent, relationID, null, null);
        }

        public static T ResolvePresenter<T>(this object parent, string relationID, ViewContext viewContext) where T : class
        {
            return ResolvePresenter<T>(parent, relationID, null, viewContext);
        }

        public static T ResolvePresenter<T>(this object parent, IOutcomeIdentifier identifier) where T : class
        {
            return ResolvePresenter<T>(parent, null, identifier, null);
        }

        public static T ResolvePresenter<T>(this object parent, IOutcomeIdentifier identifier, ViewContext viewContext) where T : class
        {
            return ResolvePresenter<T>(parent, null, identifier, viewContext);
        }
    }
}
