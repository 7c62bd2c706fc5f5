using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Basic Adapter without permitions for accessing results of function execution to which it pertains
    /// </summary>
    public abstract class CommandOutcomeAdapter<T> : BaseOutcomeAdapter where T : class, new()
    {
        /// <summary>
        /// Each closed generic type T gets one shared instance from Singleton, so adapters must not
        /// keep per-call state in fields.
        /// </summary>
        public static T Instanse
        {
            get { return Singleton.GetInstanse<T>(); }
        }
    }
}
