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

        public static T ResolveSimplePresenter<T>(this object parent, string relationID, IOutcomeIdentifier identifier, ViewContext viewContext) where T : SimplePresenter
        {
            var presenter = (T)DomainProvider.ResolvePresenter(typeof(T), parent, identifier, viewContext);
            presenter.RelationID = relationID;
            return presenter;
        }
    }
}
