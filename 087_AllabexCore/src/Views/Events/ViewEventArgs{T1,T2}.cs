using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The data of a view's event made of two values.
    /// </summary>
    public class ViewEventArgs<T1, T2> : EventArgs
    {
        public ViewEventArgs(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; private set; }

        /// <summary>
        /// The first value (the same as <see cref="Item1"/>).
        /// </summary>
        public T1 Argument1
        {
            get { return Item1; }
        }
    }
}
