using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// What the database keeps of the signed-in user (dbo.user_info), as a table of one row.
    /// </summary>
    [Serializable]
    public class UserInfoOutcome : RelationalOutcome
    {
    }
}
