using System.Reflection;

namespace Allabex.Core.Views.Abstract
{
    /// <summary>
    /// The views of the application by their interfaces, as the desktop shells register and
    /// resolve them; kept in the one registry of <see cref="Allabex.Core.Views.ViewProvider"/>.
    /// </summary>
    public static class ViewProvider
    {
        public static void RegisterView<TInterface, TView>() where TView : TInterface
        {
            Views.ViewProvider.RegisterView<TInterface, TView>();
        }

        /// <summary>
        /// Registers the views of the assembly for the view interfaces they implement.
        /// </summary>
        public static void RegisterViews(Assembly assembly)
        {
            Views.ViewProvider.RegisterViews(assembly);
        }

        public static void RegisterViews(Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
                Views.ViewProvider.RegisterViews(assembly);
        }

        /// <summary>
        /// A view that serves <typeparamref name="TInterface"/>.
        /// </summary>
        public static TInterface ResolveView<TInterface>()
        {
            return Views.ViewProvider.ResolveView<TInterface>();
        }
    }
}
