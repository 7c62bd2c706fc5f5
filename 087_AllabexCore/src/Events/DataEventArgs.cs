using System;

namespace Allabex.Core.Events
{
    /// <summary>
    /// An event about one object, <see cref="Data"/>.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
