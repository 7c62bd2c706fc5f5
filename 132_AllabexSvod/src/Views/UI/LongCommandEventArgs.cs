using Allabex.Core.Multithreading;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's long command request.
    /// </summary>
    public class LongCommandEventArgs : EventArgs
    {
        public object Delay { get; set; }

        public CompleteState CompleteState { get; set; }
    }
}
