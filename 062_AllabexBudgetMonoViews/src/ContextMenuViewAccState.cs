using Allabex.Budget.DomainObjects;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoViews.UI;
using System.Drawing;
using System.Text;

namespace Allabex.Budget.MonoViews
{
    /// <summary>
    /// Представление контекстного меню. Для узлов типа AccStateLeaf
    /// </summary>
    public class ContextMenuViewAccState : ContextMenuView<AccStateLeaf>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuViewAccState"/> class.
        /// </summary>
		public ContextMenuViewAccState()
            : base()
        {
        }

        /// <summary>
        /// Использовать для наложения дополнительных эффектов
        /// </summary>
        /// <param name="tool">Представление</param>
        /// <param name="node">Модель</param>
        public override void Postprocessing(MonoToolStripItem tool, AccStateLeaf node)
        {
            base.Postprocessing(tool, node);
            var viewModel = node;
            if (!string.IsNullOrEmpty(viewModel.HotKeyText))
            {
                tool.Font = new Font(FontFamily.GenericMonospace, tool.Font.SizeInPoints);
                var sb = new StringBuilder(tool.Text);
                sb.Append(' ', viewModel.NumSpaces + 1);
                sb.Append(viewModel.HotKeyText);
                tool.Text = sb.ToString();
            }
        }
    }
}
