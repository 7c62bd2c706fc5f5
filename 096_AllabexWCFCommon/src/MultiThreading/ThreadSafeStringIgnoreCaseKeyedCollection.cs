using System;

namespace Allabex.WCF.Common.MultiThreading
{
    /// <summary>
    /// The keyed thread-safe collection under the name the System.Web update and upload services
    /// use (Allabex.WCF.Common.Synchronization holds it for the WCF services).
    /// </summary>
    [Serializable]
    public class ThreadSafeStringIgnoreCaseKeyedCollection<T> : Synchronization.ThreadSafeStringIgnoreCaseKeyedCollection<T> where T : class
    {
    }
}
