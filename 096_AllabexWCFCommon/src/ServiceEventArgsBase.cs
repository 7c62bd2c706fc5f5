using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// Base of the data of the events a WCF service raises to its host.
    /// </summary>
    [Serializable]
    public abstract class ServiceEventArgsBase : EventArgs
    {
    }
}
