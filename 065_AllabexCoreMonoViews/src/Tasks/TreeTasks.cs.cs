using Allabex.Core.Tasks;
using Allabex.Core.Views;

namespace Allabex.Core.MonoViews.Tasks
{
    /// <summary>
    /// Expand and collapse commands for tree views; the view must not be null.
    /// </summary>
    public class TreeTasks
    {
        /// <summary>
        /// Обрабатывает действия над treeview - элементом
        /// </summary>
        [Task("Core.Tree.Expand")]
        public static void ExpandAll(ITreeForm view)
        {
            view.ExpandAll();
        }

        /// <summary>
        /// Обрабатывает действия над treeview - элементом
        /// </summary>
        [Task("Core.Tree.Collapse")]
        public static void CollapseAll(ITreeForm view)
        {
            view.CollapseAll();
        }
    }
}
