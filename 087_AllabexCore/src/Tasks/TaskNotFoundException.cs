using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The task asked for is not there (not registered, or its host is not open).
    /// </summary>
    public class TaskNotFoundException : Exception
    {
        public TaskNotFoundException(string message) : base(message)
        {
        }
    }
}
