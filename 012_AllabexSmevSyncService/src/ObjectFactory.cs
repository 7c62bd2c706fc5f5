using System;
using Unity;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    /// Makes the presenters of the service in its container, which supplies their dependencies.
    /// </summary>
    public static class ObjectFactory
    {
        public static object CreatePresenter(Type presenterType, IUnityContainer container)
        {
            return container.Resolve(presenterType);
        }
    }
}
