using System;

namespace Allabex.Core
{
    /// <summary>
    /// A value its holder owns: disposing the holder releases the value and what was made for it.
    /// </summary>
    public interface IOwned<out T> : IDisposable
    {
        T Value { get; }
    }
}
