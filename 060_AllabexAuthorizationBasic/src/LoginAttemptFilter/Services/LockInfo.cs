namespace Allabex.LoginAttemptFilter.Services
{
    /// <summary>
    /// State of a login after an attempt, told to the caller.
    /// </summary>
    public class LockInfo
    {
        /// <summary>
        /// Text for the caller: attempts left or time until unlock; empty when there is nothing to tell.
        /// </summary>
        public string Message { get; set; } = string.Empty;
    }
}
