using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.Utils.Structures.Dictionary
{
    /// <summary>
    /// A task a screen runs: its name in the task provider and how it runs.
    /// </summary>
    public class SvodTaskDescription
    {
        public string TaskName { get; set; }

        public SvodTaskType TaskType { get; set; }

        /// <summary>The name of the element the task belongs to (e.g. "RowsContainer_unidict", a dictionary link with "_TEXT").</summary>
        public string Owner { get; set; }

        /// <summary>The task's parameters by their names (e.g. "code", "link_diction", "date").</summary>
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();

        /// <summary>The task's parameters by their names.</summary>
        public Dictionary<string, string> GetParams()
        {
            return Parameters;
        }
    }
}
