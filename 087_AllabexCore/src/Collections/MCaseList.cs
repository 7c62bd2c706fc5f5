using System;
using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// The value of an "MCASE" setting: options any of which may be chosen (each option is ticked
    /// or not).
    /// </summary>
    [Serializable]
    public class MCaseList
    {
        /// <summary>
        /// The options, in their order.
        /// </summary>
        public List<Option> List { get; } = new List<Option>();

        /// <summary>
        /// One option: its text, whether it is chosen, whether it may be changed and its hint.
        /// </summary>
        [Serializable]
        public class Option
        {
            public string Text { get; set; }

            public bool Value { get; set; }

            public bool ReadOnly { get; set; }

            public string ToolTip { get; set; }
        }
    }
}
