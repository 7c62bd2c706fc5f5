using Allabex.Core;
using Autofac;

namespace webnext_revizor
{
    public abstract partial class Program
    {
        /// <summary>
        /// Runs once the container is built: code not made by the container (presenters, models
        /// opened by name) resolves its services through <see cref="DiHelper"/> from it.
        /// </summary>
        private static void BuildCallback(ILifetimeScope scope)
        {
            DiHelper.RegisterResolve(scope.Resolve);
        }
    }
}
