using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The service accounts of the signed-in user; empty when the user works as himself only.
    /// </summary>
    [Serializable]
    public class AccountsDto
    {
        public Account[] Accounts { get; set; } = Array.Empty<Account>();
    }
}
