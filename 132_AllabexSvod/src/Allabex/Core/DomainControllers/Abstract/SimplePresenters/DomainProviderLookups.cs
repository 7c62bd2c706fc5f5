using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Storage;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// The screens open now, as the presenters ask <see cref="DomainProvider"/> for them: a screen is open while
    /// its model is kept in <see cref="ModelSeeker"/> with its presenter as the one that keeps it.
    /// </summary>
    public static class DomainProviderLookups
    {
        extension(DomainProvider)
        {
            /// <summary>The presenter of type <typeparamref name="T"/> that shows the model kept under <paramref name="key"/>; null when none does.</summary>
            public static T GetOpenedPresenter<T>(ModelKey key) where T : class
            {
                return ModelSeeker.FindOwner<T>(key);
            }

            /// <summary>Whether a model is kept under <paramref name="key"/> (its screen is open).</summary>
            public static bool IsModelPresented(ModelKey key)
            {
                return ModelSeeker.Contains(key);
            }

            /// <summary>
            /// Whether a presenter of type <typeparamref name="T"/> shows a model over <paramref name="dataSource"/>. The view
            /// context tells where a screen would be shown, not which one, so it picks none.
            /// </summary>
            public static bool IsModelPresented<T>(DataSource dataSource, ViewContext viewContext) where T : class
            {
                return ModelSeeker.IsOwned<T>(key => Equals(key.DataSource, dataSource));
            }
        }

        /// <summary>
        /// Whether a presenter of type <typeparamref name="T"/> shows a model of the entity <paramref name="relationID"/>.
        /// </summary>
        public static bool IsModelPresented<T>(this object parent, string relationID) where T : class
        {
            return ModelSeeker.IsOwned<T>(key => key.EntityID != null
                                                 && string.Equals(key.EntityID.Value, relationID, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Whether a presenter of type <typeparamref name="T"/> shows a model of the entity <paramref name="relationID"/>. The
        /// identifier and the view context tell how a screen would be opened, not which one, so they pick none.
        /// </summary>
        public static bool IsModelPresented<T>(this object parent, string relationID, Allabex.Core.Identifiers.IOutcomeIdentifier identifier,
            ViewContext viewContext) where T : class
        {
            return parent.IsModelPresented<T>(relationID);
        }
    }
}
