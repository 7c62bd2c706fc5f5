namespace Allabex.Reports.Core.Enums
{
    /// <summary>
    /// State of the build of a report or a printed document. Ok (0) means nothing stands in the
    /// way; SUCCESS and ERROR are the upper-case names older callers use for Ok and Error.
    /// </summary>
    public enum GenerateStatusEnum
    {
        Ok = 0,
        Error = 1,
        /// <summary>
        /// The build failed with an exception.
        /// </summary>
        Exception = 2,
        /// <summary>
        /// Printing is stopped before the document is loaded (no template may be used).
        /// </summary>
        STOP = 3,
        /// <summary>
        /// The document is being built.
        /// </summary>
        GENERATE = 4,
        /// <summary>
        /// Loading the data gave a warning for the user instead of a document.
        /// </summary>
        WarningErrMsg = 5,
        /// <summary>
        /// Loading the data gave an error for the user instead of a document.
        /// </summary>
        CriticalErrMsg = 6,
        SUCCESS = Ok,
        ERROR = Error
    }
}
