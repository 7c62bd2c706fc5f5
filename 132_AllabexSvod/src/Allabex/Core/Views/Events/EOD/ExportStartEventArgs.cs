using System;
using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Core.Views.Events.EOD
{
    /// <summary>
    /// The start of an export script: the container its steps open in (none: the steps run in the background).
    /// </summary>
    public class ExportStartEventArgs : EventArgs
    {
        public IHostContainer Container { get; set; }
    }
}
