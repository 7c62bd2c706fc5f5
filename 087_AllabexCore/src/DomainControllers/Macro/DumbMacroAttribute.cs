using System;

namespace Allabex.Core.DomainControllers.Macro
{
    /// <summary>
    /// Marks a task that a macro runs as it stands, with the arguments recorded for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class DumbMacroAttribute : Attribute
    {
    }
}
