using System;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// A query about to run: what it is for, its text, where it runs (server, database, user,
    /// application name) and when it started.
    /// </summary>
    public class BaseQueryEventArgs : EventArgs
    {
        public BaseQueryEventArgs()
        {
            BeginTime = DateTime.Now;
        }

        public BaseQueryEventArgs(string commandText)
            : this()
        {
            CommandText = commandText;
        }

        /// <summary>What the query is for.</summary>
        public string Title { get; set; }

        public string CommandText { get; set; }

        public string Server { get; set; }

        public string DataBase { get; set; }

        public string UserName { get; set; }

        public string AppName { get; set; }

        public DateTime BeginTime { get; set; }
    }
}
