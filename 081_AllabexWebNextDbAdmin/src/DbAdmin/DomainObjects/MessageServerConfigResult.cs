namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// Settings of a message server: its database, the folder of its files, how often (seconds) it
    /// checks for messages and how long (days) it keeps them.
    /// </summary>
    public class MessageServerConfigResult
    {
        public string Name { get; set; }

        public string DbName { get; set; }

        public string DbDir { get; set; }

        public int QueryInterval { get; set; }

        public int Lifetime { get; set; }
    }
}
