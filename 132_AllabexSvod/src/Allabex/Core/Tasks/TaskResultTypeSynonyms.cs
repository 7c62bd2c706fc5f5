/*
 * Adds other static names to TaskResultType through an extension block; each name returns one of
 * two existing members, Error or Success, so the scheduler sees no new result kinds.
 */
namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The other names the tasks give their results (each the same result as the member it returns).
    /// </summary>
    public static class TaskResultTypeSynonyms
    {
        /// <summary>
        /// With no receiver, the block adds static members to the enum type itself, read as
        /// TaskResultType.Fatal and so on.
        /// </summary>
        extension(TaskResultType)
        {
            // Lines from here through Undone all map to Error.
            public static TaskResultType Fatal => TaskResultType.Error;
            public static TaskResultType Critical => TaskResultType.Error;
            public static TaskResultType Failed => TaskResultType.Error;
            public static TaskResultType FatalError => TaskResultType.Error;
            public static TaskResultType FailedAndStopped => TaskResultType.Error;
            public static TaskResultType Undone => TaskResultType.Error;
            // Lines from here through Done all map to Success.
            public static TaskResultType Good => TaskResultType.Success;
            public static TaskResultType Succeeded => TaskResultType.Success;
            public static TaskResultType Successful => TaskResultType.Success;
            public static TaskResultType Ok => TaskResultType.Success;
            public static TaskResultType Done => TaskResultType.Success;
        }
    }
}
