using System;
using System.Collections.Generic;
using System.Globalization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// The value of a "CASE" setting: the number of the chosen option, optionally followed by the
    /// options themselves, all separated by ';' ("1;No;Yes" chooses "Yes"). A value of the number
    /// alone ("1") chooses by number with no options known.
    /// </summary>
    [Serializable]
    public class CaseList
    {
        private const char Separator = ';';

        /// <summary>
        /// Number of the chosen option; -1 when the value names none.
        /// </summary>
        public int Index { get; set; } = -1;

        /// <summary>
        /// The options, in their order.
        /// </summary>
        public List<string> List { get; } = new List<string>();

        /// <summary>
        /// Reads a case value; listValue gets the chosen option, or null when the value has no
        /// option of that number.
        /// </summary>
        public static CaseList GetValuesList(string value, out string listValue)
        {
            var result = new CaseList();
            listValue = null;
            if (string.IsNullOrEmpty(value))
                return result;

            var parts = value.Split(Separator);
            if (int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var index))
                result.Index = index;
            for (var i = 1; i < parts.Length; i++)
                result.List.Add(parts[i]);

            if (result.Index >= 0 && result.Index < result.List.Count)
                listValue = result.List[result.Index];
            return result;
        }

        /// <summary>
        /// The case value that chooses the given option of this list (-1 when it is not one of
        /// the options).
        /// </summary>
        public string BuildListValue(string value)
        {
            var index = List.IndexOf(value);
            var parts = new List<string> { index.ToString(CultureInfo.InvariantCulture) };
            parts.AddRange(List);
            return string.Join(Separator.ToString(), parts);
        }
    }
}
