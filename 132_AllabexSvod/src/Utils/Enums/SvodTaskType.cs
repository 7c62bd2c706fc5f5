namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How a task of a screen runs.
    /// </summary>
    public enum SvodTaskType
    {
        /// <summary>A task of the task library, run as it is.</summary>
        TaskDll,
        /// <summary>Run once, after its parameters are prepared.</summary>
        OneExecution
    }
}
