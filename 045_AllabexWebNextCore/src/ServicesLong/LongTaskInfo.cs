/*
 * Holds the state of a long task as sent to clients: id, description, progress, result, error and
 * completion flags. The generic subclass gives Result a typed value.
 */
using Allabex.Core.DomainObjects;
using System;

namespace Allabex.WebNext.Core.ServicesLong
{
    public class LongTaskInfo
    {
        public LongTaskInfo()
        {
            Id = Guid.NewGuid().ToString();
            Created = DateTime.Now;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves Created at its default value and
        /// takes Id and Description from the caller.
        /// </summary>
        public LongTaskInfo(string id, string description)
        {
            Id = id;
            Description = description;
        }

        public string Id { get; set; }
        public string Description { get; set; } = "Long task";
        public bool Polling { get; set; }

        public string Progress { get; set; }
        public object Result { get; set; }
        public HtmlResult HtmlResult { get; set; }
        public ErrorInfo ErrorInfo { get; set; }
        public bool Completed { get; set; }
        public bool Canceled { get; set; }
        public DateTime Created { get; set; }
    }

    public class LongTaskInfo<T> : LongTaskInfo
    {
        /// <summary>
        /// The new keyword hides the base Result rather than overriding it, so code holding a plain
        /// LongTaskInfo reference reads the base property, not this one.
        /// </summary>
        public new T Result { get; set; }
    }
}
