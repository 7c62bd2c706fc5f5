using System;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Marks an identifier whose requests merge into the one form already open for an equal identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MergableAttribute : Attribute
    {
    }
}
