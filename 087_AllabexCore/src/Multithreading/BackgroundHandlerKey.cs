using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// What a background operation is: while an operation with the same key runs, it is not started
    /// a second time (see <see cref="BghBuilder.Build(BackgroundHandlerContext, BackgroundHandlerKey)"/>).
    /// </summary>
    public sealed class BackgroundHandlerKey : IEquatable<BackgroundHandlerKey>
    {
        public BackgroundHandlerKey(params string[] components)
            : this((IEnumerable<string>)components)
        {
        }

        public BackgroundHandlerKey(IEnumerable<string> components)
        {
            Components = (components ?? Enumerable.Empty<string>()).ToArray();
        }

        public string[] Components { get; private set; }

        public bool Equals(BackgroundHandlerKey other)
        {
            return other != null && Components.SequenceEqual(other.Components);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BackgroundHandlerKey);
        }

        public override int GetHashCode()
        {
            return Components.Aggregate(17, (hash, component) => hash * 31 + (component == null ? 0 : component.GetHashCode()));
        }

        public override string ToString()
        {
            return string.Join("/", Components);
        }
    }
}
