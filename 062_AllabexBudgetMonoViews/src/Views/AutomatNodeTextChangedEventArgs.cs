using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// A node of an automat's tree was renamed: its id and its new text.
    /// </summary>
    public class AutomatNodeTextChangedEventArgs : EventArgs
    {
        public AutomatNodeTextChangedEventArgs(string nodeId, string text)
        {
            NodeId = nodeId;
            Text = text;
        }

        public string NodeId { get; private set; }

        public string Text { get; private set; }
    }
}
