/*
 * A toolbar tool that only stands for a separator. It passes key to ToolBase and returns, through
 * Widget, one SeparatorToolWidget bound to it.
 */
namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    ///   Разделитель. Можно размещать на панели инструментов.
    /// </summary>
    public class SeparatorTool : ToolBase
    {
        private readonly SeparatorToolWidget m_widget;

        internal override ToolWidget Widget
        {
            get { return m_widget; }
        }

        public SeparatorTool(string key)
            : base(key)
        {
            // The widget is created once here, and Widget returns this same instance every time.
            m_widget = new SeparatorToolWidget(this);
        }
    }
}
