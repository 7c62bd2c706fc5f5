using System;
using System.Data;
using Allabex.Core.Data;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// What a user may use: the accounts and the correspondents, each with the user's rights to add
    /// (ins), select (sel) and administer (adm) them.
    /// </summary>
    [Serializable]
    public class UserCorrSelectionsOutcome : IOutcome
    {
        public DataSet Accounts { get; set; }

        public DataSet Corrs { get; set; }
    }
}
