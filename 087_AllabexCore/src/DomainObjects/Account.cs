using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A service account the signed-in user may work as (the execution context user of a session).
    /// </summary>
    [Serializable]
    public class Account
    {
        /// <summary>
        /// Login of the account.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Name of the account as the user sees it.
        /// </summary>
        public string Description { get; set; }
    }
}
