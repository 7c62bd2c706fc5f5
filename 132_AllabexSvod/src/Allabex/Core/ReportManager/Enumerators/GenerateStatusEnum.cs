namespace Allabex.Core.ReportManager.Enumerators
{
    /// <summary>
    /// State of a report task of the report manager: its data is being loaded or is loaded, the
    /// document is being built or is built. Complete, Completed and GenerationSucceeded are the names
    /// callers of different generations give the built state.
    /// </summary>
    public enum GenerateStatusEnum
    {
        InProcess = 0,
        Loaded = 1,
        GenerationSucceeded = 2,
        Complete = GenerationSucceeded,
        Completed = GenerationSucceeded
    }
}
