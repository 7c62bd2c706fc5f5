using System;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Settings of the server task that notifies the portal: the portal's address.
    /// </summary>
    [Serializable]
    public class PortalNotifySettings
    {
        public string PortalAddress { get; set; }
    }
}
