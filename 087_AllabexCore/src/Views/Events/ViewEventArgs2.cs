using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A command a view sends its presenter: the command's name and its arguments.
    /// </summary>
    public class ViewEventArgs2 : EventArgs
    {
        public ViewEventArgs2()
        {
            Arguments = new object[0];
        }

        public ViewEventArgs2(string command, params object[] arguments)
        {
            Command = command;
            Arguments = arguments ?? new object[0];
        }

        public string Command { get; private set; }

        public object[] Arguments { get; private set; }

        /// <summary>
        /// The command's name (<see cref="Command"/>).
        /// </summary>
        public string Event
        {
            get { return Command; }
        }

        /// <summary>
        /// The command's arguments (<see cref="Arguments"/>).
        /// </summary>
        public object[] Data
        {
            get { return Arguments; }
        }

        /// <summary>
        /// The presenter has handled the command.
        /// </summary>
        public bool Handled { get; set; }
    }
}
