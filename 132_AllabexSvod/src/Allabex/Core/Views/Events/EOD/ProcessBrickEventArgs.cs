using System;

namespace Allabex.Core.Views.Events.EOD
{
    /// <summary>
    /// The request to run the next step of an import or export script: an empty
    /// <see cref="Command"/> moves on to the next step, any other reruns the current one; the step
    /// leaves its result (or the state it failed with) in <see cref="Result"/>.
    /// </summary>
    public class ProcessBrickEventArgs : EventArgs
    {
        public string Command { get; set; }

        public object Result { get; set; }
    }
}
