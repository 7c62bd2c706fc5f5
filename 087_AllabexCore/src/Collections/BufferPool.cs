using System;
using System.Collections.Concurrent;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Pool of arrays of T: <see cref="Allocate"/> lends an array of the asked length, and disposing
    /// the buffer clears the array and gives it back for the next caller.
    /// </summary>
    public static class BufferPool<T>
    {
        private static readonly ConcurrentDictionary<int, ConcurrentBag<T[]>> s_free = new ConcurrentDictionary<int, ConcurrentBag<T[]>>();

        public static Buffer Allocate(int count)
        {
            T[] data;
            if (!s_free.GetOrAdd(count, _ => new ConcurrentBag<T[]>()).TryTake(out data))
                data = new T[count];
            return new Buffer(data);
        }

        /// <summary>
        /// An array lent by the pool.
        /// </summary>
        public sealed class Buffer : IDisposable
        {
            internal Buffer(T[] data)
            {
                Data = data;
            }

            public T[] Data { get; private set; }

            public static explicit operator T[](Buffer buffer)
            {
                return buffer.Data;
            }

            public void Dispose()
            {
                if (Data == null)
                    return;
                Array.Clear(Data, 0, Data.Length);
                s_free[Data.Length].Add(Data);
                Data = null;
            }
        }
    }
}
