using System;

namespace Allabex.ApplicationUpdateEx.DomainObjects
{
    /// <summary>
    /// One update script run on a database: its text and what the update history would record of it.
    /// </summary>
    [Serializable]
    public class SqlScript
    {
        /// <summary>The script's text.</summary>
        public string Text { get; set; }

        /// <summary>The script's file name.</summary>
        public string Name { get; set; }

        /// <summary>The script's full file path.</summary>
        public string FullName { get; set; }

        /// <summary>The date of the script.</summary>
        public DateTime Date { get; set; }

        /// <summary>What the script does.</summary>
        public string Description { get; set; }

        /// <summary>Who wrote (or ran) the script.</summary>
        public string Author { get; set; }

        /// <summary>When the script was run.</summary>
        public DateTime Executed { get; set; }

        /// <summary>True: the run is not recorded in the update history of the database.</summary>
        public bool DontSaveHistory { get; set; }

        /// <summary>The lowest database version the script is meant for.</summary>
        public string MinDbVersion { get; set; }

        public override string ToString()
        {
            return FullName;
        }
    }
}
