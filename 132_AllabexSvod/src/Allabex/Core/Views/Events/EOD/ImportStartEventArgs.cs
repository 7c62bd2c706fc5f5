using System;
using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Core.Views.Events.EOD
{
    /// <summary>
    /// The start of an import script: the container its steps open in (none: the steps run in the background).
    /// </summary>
    public class ImportStartEventArgs : EventArgs
    {
        public IHostContainer Container { get; set; }
    }
}
