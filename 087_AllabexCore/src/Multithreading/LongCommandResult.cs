using System;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// A step of a long command as it reports progress: the message and the percent done (-1 when
    /// the command cannot tell).
    /// </summary>
    [Serializable]
    public class LongCommandResult
    {
        public LongCommandResult()
        {
        }

        public LongCommandResult(string message, int progressPercentage = -1)
        {
            Message = message;
            ProgressPercentage = progressPercentage;
        }

        public string Message { get; set; }

        public int ProgressPercentage { get; set; } = -1;
    }
}
