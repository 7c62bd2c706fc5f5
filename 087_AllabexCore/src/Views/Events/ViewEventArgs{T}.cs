using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An event of a view about one of its items.
    /// </summary>
    public class ViewEventArgs<T> : EventArgs
    {
        public ViewEventArgs(T data)
        {
            Data = data;
        }

        /// <summary>
        /// The item the event is about.
        /// </summary>
        public T Data { get; private set; }
    }
}
