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
    }
}
