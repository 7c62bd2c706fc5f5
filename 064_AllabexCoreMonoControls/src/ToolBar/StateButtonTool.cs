using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Represents a ButtonTool that conveys state information.
    /// </summary>
    public class StateButtonTool : ToolBase
    {
        /// <summary>
        /// Initializes a new <see cref="StateButtonTool"/>
        /// </summary>
        /// <param name="key">The unique key string used to identify the new tool.</param>
        public StateButtonTool(string key) : base(key)
        {
        }
    }
}
