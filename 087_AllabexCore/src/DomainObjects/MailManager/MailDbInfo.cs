using System;

namespace Allabex.Core.DomainObjects.MailManager
{
    /// <summary>
    /// The database the mail lives in, and how many messages it holds.
    /// </summary>
    [Serializable]
    public class MailDbInfo
    {
        public string Server { get; set; }

        public string DataBase { get; set; }

        public int MessagesCount { get; set; }
    }
}
