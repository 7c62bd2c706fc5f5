using System.Collections.Generic;

namespace Allabex.DbClient
{
    /// <summary>
    /// Gathers the info messages (PRINT output, notices) the server sends on one connection.
    /// </summary>
    public class InfoMessagesListener
    {
        public List<string> InfoMessages { get; } = new List<string>();
    }
}
