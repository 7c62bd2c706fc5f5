/*
 * Adds an application context to the singleton. The context is kept in the shared
 * ApplicationContext.Current slot rather than a field. AppContext reads that slot, and
 * InitAppContext fills it from an overridable factory.
 */
using Allabex.Core;

namespace Allabex.SMEV.Service2.Platform
{
    public abstract class ServiceApplicationContext<TServiceApplication, TAppContext> : ServiceApplication<TServiceApplication> 
        where TServiceApplication : ServiceApplication<TServiceApplication>, new() 
        where TAppContext : ApplicationContext, new()
    {
        public TAppContext AppContext
        {
            // Throws an invalid cast if Current holds a context of another type.
            get { return (TAppContext) ApplicationContext.Current; }
            private set { ApplicationContext.Current = value; }
        }

        protected virtual TAppContext CreateAppContext() => new TAppContext();

        public virtual void InitAppContext()
        {
            AppContext = CreateAppContext();
        }
    }
}
