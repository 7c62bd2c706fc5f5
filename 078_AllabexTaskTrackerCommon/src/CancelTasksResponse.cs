/*
 * Plain result holder pairing a boolean flag with a settable collection of strings.
 */
using System;
using System.Collections.Generic;

namespace Allabex.TaskTracker.Common
{
    public sealed class CancelTasksResponse
    {
        public bool AllCanceled { get; set; }
        /// <summary>
        /// Stays null until assigned, and nothing keeps it consistent with AllCanceled.
        /// </summary>
        public ICollection<String> NotCancelledTasks { get; set; }
        public CancelTasksResponse() { }
    }
}
