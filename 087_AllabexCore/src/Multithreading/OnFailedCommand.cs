using System;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Called (on the thread that started the operation) when a background operation has thrown.
    /// </summary>
    public delegate void OnFailedCommand(object sender, Exception error);
}
