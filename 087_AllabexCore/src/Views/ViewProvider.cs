using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The views of the application by the interface they implement: a view interface is
    /// registered with the class that implements it (made anew for each request) or with an
    /// object that serves it.
    /// </summary>
    public static class ViewProvider
    {
        private static readonly Dictionary<Type, Type> s_viewTypes = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> s_views = new Dictionary<Type, object>();
        private static Func<object, object> s_getViewFrameInfo;

        public static void RegisterView<TInterface, TView>() where TView : TInterface
        {
            lock (s_viewTypes)
                s_viewTypes[typeof(TInterface)] = typeof(TView);
        }

        /// <summary>
        /// Registers the object that serves the view interface.
        /// </summary>
        public static void RegisterView<TInterface>(TInterface view)
        {
            lock (s_viewTypes)
                s_views[typeof(TInterface)] = view;
        }

        /// <summary>
        /// Registers every public non-abstract class of the assembly for each of the interfaces of
        /// this framework's views (the "I...View" and "I...ViewUI" interfaces) it implements; an
        /// interface a class has from a base class of the same assembly that is registered too
        /// stays with the base class (a subclass serves the interfaces it adds).
        /// </summary>
        public static void RegisterViews(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (!IsRegistrable(type))
                    continue;
                foreach (var contract in type.GetInterfaces())
                {
                    if (contract.IsGenericType || !(contract.Name.EndsWith("View") || contract.Name.EndsWith("ViewUI")))
                        continue;
                    if (type.BaseType != null && type.BaseType.Assembly == assembly && IsRegistrable(type.BaseType) && contract.IsAssignableFrom(type.BaseType))
                        continue;
                    lock (s_viewTypes)
                    {
                        if (!s_viewTypes.ContainsKey(contract))
                            s_viewTypes.Add(contract, type);
                    }
                }
            }
        }

        private static bool IsRegistrable(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsPublic && !type.ContainsGenericParameters;
        }

        /// <summary>
        /// The view that serves the interface: the registered object, else a new object of the
        /// registered class.
        /// </summary>
        public static TInterface ResolveView<TInterface>()
        {
            lock (s_viewTypes)
            {
                object view;
                if (s_views.TryGetValue(typeof(TInterface), out view))
                    return (TInterface)view;
                Type type;
                if (!s_viewTypes.TryGetValue(typeof(TInterface), out type))
                    throw new InvalidOperationException(string.Format("Не зарегистрировано представление {0}", typeof(TInterface).Name));
                return (TInterface)Activator.CreateInstance(type);
            }
        }

        /// <summary>
        /// Whether a view (an object or a class) is registered for the interface <paramref name="viewType"/>.
        /// </summary>
        public static bool IsRegistered(Type viewType)
        {
            lock (s_viewTypes)
                return s_views.ContainsKey(viewType) || s_viewTypes.ContainsKey(viewType);
        }

        /// <summary>
        /// Sets how the user interface tells how a view is framed (window, dialog, tab).
        /// </summary>
        public static void RegisterGetViewFrameInfo(Func<object, object> getViewFrameInfo)
        {
            s_getViewFrameInfo = getViewFrameInfo;
        }

        /// <summary>
        /// How the view is framed, as the user interface tells; null when it does not.
        /// </summary>
        public static object GetViewFrameInfo(object view)
        {
            return s_getViewFrameInfo == null ? null : s_getViewFrameInfo(view);
        }
    }
}
