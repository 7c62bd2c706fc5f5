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
        /// Reads an MCASE value: its options separated by ';', each "text=1" when chosen, "text=0" when not.
        /// </summary>
        public static MCaseList GetList(string value)
        {
            var result = new MCaseList();
            if (string.IsNullOrEmpty(value))
                return result;
            foreach (var part in value.Split(';'))
            {
                var index = part.LastIndexOf('=');
                result.List.Add(index < 0
                    ? new Option { Text = part }
                    : new Option { Text = part.Substring(0, index), Value = part.Substring(index + 1) == "1" });
            }
            return result;
        }

        /// <summary>
        /// The MCASE value of the options as they are chosen now (see <see cref="GetList"/>).
        /// </summary>
        public string BuildListValue()
        {
            var parts = new List<string>();
            foreach (var option in List)
                parts.Add(option.Text + "=" + (option.Value ? "1" : "0"));
            return string.Join(";", parts);
        }

        /// <summary>
        /// The chosen options, as the property grid shows them.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var option in List)
                if (option.Value)
                    parts.Add(option.Text);
            return string.Join(", ", parts);
        }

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
