using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.EOD.DomainControllers.Presenters
{
    /// <summary>
    /// The assemblies the brick presenters (the steps of an EOD import) are looked up in.
    /// </summary>
    public static class BrickPresenterProvider
    {
        private static readonly List<Assembly> s_assemblies = new List<Assembly>();

        public static void RegisterBrickPresenters(Assembly assembly)
        {
            lock (s_assemblies)
            {
                if (!s_assemblies.Contains(assembly))
                    s_assemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Makes the presenter of the step <paramref name="step"/> of a script: the registered presenter
        /// marked with the <see cref="EODScriprtBrickAttribute"/> of the step element's local name and
        /// XML namespace, on <paramref name="dataSource"/> in <paramref name="viewContext"/>.
        /// </summary>
        public static ISimplePresenter ResolveBrickPresenter(XElement step, DataSource dataSource, ViewContext viewContext)
        {
            List<Assembly> assemblies;
            lock (s_assemblies)
            {
                assemblies = new List<Assembly>(s_assemblies);
            }
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    foreach (EODScriprtBrickAttribute brick in type.GetCustomAttributes(typeof(EODScriprtBrickAttribute), false))
                    {
                        if (brick.Name == step.Name.LocalName && brick.NameSpace == step.Name.NamespaceName)
                            return (ISimplePresenter)DomainProvider.ResolvePresenter(type, dataSource, null, viewContext);
                    }
                }
            }
            throw new InvalidOperationException(string.Format("Шаг сценария {0} не исполняет ни один представитель", step.Name));
        }
    }
}
