using System.Collections.Generic;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.ViewStates
{
    /// <summary>
    /// How a dictionary (or a filter form) opened by a macro is drawn: the dictionary's arguments, how rows
    /// are chosen, the columns to show and the rows checked at the start.
    /// </summary>
    public class MacrosViewState : IViewState
    {
        public DictionaryArguments DictionaryArguments { get; set; }

        public Selection Selection { get; set; }

        /// <summary>Columns to show (column, caption).</summary>
        public Dictionary<string, string> VisibleFields { get; set; }

        /// <summary>Schemas of the columns to show, when no visible fields are given.</summary>
        public List<ControlSchema2> ColumnsScheme { get; set; }

        /// <summary>Links of the rows checked when the dictionary opens.</summary>
        public List<string> CheckedLinks { get; set; }

        /// <summary>Key passed to the task run when the dictionary is shown.</summary>
        public object Key { get; set; }

        /// <summary>Code dictionary: 1 shows only the list, 2 only the fields, else both.</summary>
        public int KBKShowMode { get; set; }

        /// <summary>Caption of the OK button (the default when empty).</summary>
        public string ButtonOKName { get; set; }
    }
}
