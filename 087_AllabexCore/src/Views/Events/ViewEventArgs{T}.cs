using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An event of a view about one of its items; as a command of the view (<see cref="ViewEventArgs2"/>)
    /// it carries the item as its data.
    /// </summary>
    public class ViewEventArgs<T> : ViewEventArgs2
    {
        public ViewEventArgs(T data)
        {
            Data = data;
        }

        /// <summary>
        /// The command <paramref name="eventName"/> of the view about <paramref name="data"/> (an array: the command's arguments).
        /// </summary>
        public ViewEventArgs(string eventName, T data)
            : base(eventName, data as object[] ?? new object[] { data })
        {
            Data = data;
        }

        /// <summary>
        /// The item the event is about.
        /// </summary>
        public new T Data { get; private set; }

        /// <summary>
        /// The item the event is about (the same as <see cref="Data"/>).
        /// </summary>
        public T Item1
        {
            get { return Data; }
        }
    }
}
