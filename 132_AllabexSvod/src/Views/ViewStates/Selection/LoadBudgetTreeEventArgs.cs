using Allabex.Core.Tree;

namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's load budget tree request.
    /// </summary>
    public class LoadBudgetTreeEventArgs : EventArgs
    {
        public DateTime Date { get; set; }
    }
}
