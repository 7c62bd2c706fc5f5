using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Base adapter without permitions for stored functions execution definition
    /// </summary>
    public abstract class CommandAdapter<T> where T : class, new()
    {
        /// <summary>
        /// Adapter Instance
        /// </summary>
        public static T Instanse
        {
            // Shared per T; any state kept on the adapter is seen by every caller.
            get { return Singleton.GetInstanse<T>(); }
        }
    }
}
