using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// A call of a task written as text, "Name" or "Name(param1='value', param2='value')" (a quote
    /// inside a value escaped as \'): the task's name and the values of its parameters.
    /// </summary>
    public class BasePluginEventArgs : EventArgs
    {
        private static readonly Regex s_parameter = new Regex(@"(\w+)\s*=\s*'((?:[^'\\]|\\.)*)'");

        public BasePluginEventArgs(string command)
        {
            Command = command;
            Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var text = (command ?? string.Empty).Trim();
            var open = text.IndexOf('(');
            TaskName = (open < 0 ? text : text.Substring(0, open)).Trim();
            if (open < 0)
                return;
            var close = text.LastIndexOf(')');
            var arguments = close > open ? text.Substring(open + 1, close - open - 1) : text.Substring(open + 1);
            foreach (Match match in s_parameter.Matches(arguments))
                Parameters[match.Groups[1].Value] = match.Groups[2].Value.Replace("\\'", "'");
        }

        /// <summary>
        /// The call as written.
        /// </summary>
        public string Command { get; private set; }

        public string TaskName { get; private set; }

        /// <summary>
        /// The values of the parameters written in the call, by name.
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; }
    }
}
