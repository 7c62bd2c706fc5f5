using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Locks of users: the lock's method (LockUser, UnlockUser, LockLogin, UnlockLogin) and the users' links.
    /// </summary>
    public class UserLocksRequestDto
    {
        public string method { get; set; }

        public List<string> links { get; set; }
    }
}
