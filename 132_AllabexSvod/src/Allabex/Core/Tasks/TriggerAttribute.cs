using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// Marks a task of the application (<see cref="TaskAttribute"/>) as started by a trigger of
    /// the type <see cref="TriggerType"/> (at start-up, on an interval); a task may have several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class TriggerAttribute : Attribute
    {
        public TriggerAttribute(Type triggerType)
        {
            TriggerType = triggerType;
        }

        public Type TriggerType { get; }
    }
}
