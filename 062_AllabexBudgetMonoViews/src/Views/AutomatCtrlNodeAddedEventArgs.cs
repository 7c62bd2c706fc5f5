using System;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// A field of the account state menu is to be added as a column of the automat: the id of the node
    /// it goes under (null: the end of the list) and the field's id, name, full name, field and hot key.
    /// </summary>
    public class AutomatCtrlNodeAddedEventArgs : EventArgs
    {
        public AutomatCtrlNodeAddedEventArgs(string parentNodeId)
        {
            ParentNodeId = parentNodeId;
        }

        public string ParentNodeId { get; private set; }

        public object Id { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string Field { get; set; }

        public string HotKeyText { get; set; }
    }
}
