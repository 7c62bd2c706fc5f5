using System.Collections;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// A sequence that owns a resource its items are read from; disposing the sequence disposes
    /// the resource.
    /// </summary>
    public sealed class DisposableEnumerable<T> : IEnumerable<T>, IDisposable
    {
        private readonly IDisposable _owner;
        private readonly IEnumerable<T> _items;

        private DisposableEnumerable(IDisposable owner, IEnumerable<T> items)
        {
            _owner = owner;
            _items = items;
        }

        public static DisposableEnumerable<T> Create(IDisposable owner, IEnumerable<T> items)
        {
            return new DisposableEnumerable<T>(owner, items);
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => _owner.Dispose();
    }
}
