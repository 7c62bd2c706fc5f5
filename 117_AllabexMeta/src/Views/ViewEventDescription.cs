using System;
using System.Collections.Generic;
using Allabex.Core.Plugins;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// A task to run when an event of a form's control happens: the control's code, the events and the
    /// task with the arguments it is run with.
    /// </summary>
    public class ViewEventDescription
    {
        public ViewEventDescription(string controlIdentificator, ViewEvents viewEvent, string taskName, Dictionary<string, object> arguments)
        {
            ControlIdentificator = controlIdentificator;
            ViewEvent = viewEvent;
            TaskName = taskName;
            Arguments = arguments;
        }

        /// <summary>Code of the control whose events run the task.</summary>
        public string ControlIdentificator { get; private set; }

        public ViewEvents ViewEvent { get; private set; }

        public string TaskName { get; private set; }

        public Dictionary<string, object> Arguments { get; private set; }

        /// <summary>Runs the task with the arguments of the subscription.</summary>
        public object ExecuteTask()
        {
            return PluginHandler.ExecuteTask(Arguments, new BasePluginEventArgs(TaskName));
        }
    }
}
