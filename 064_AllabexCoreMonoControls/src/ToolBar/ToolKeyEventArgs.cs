using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
	#region ToolKeyEventArgs

	/// <summary>
	/// Key event arguments for the tool.
	/// </summary>
	public class ToolKeyEventArgs : MonoKeyEventArgs
	{
		#region ToolKeyEventArgs Constructor

		/// <summary>
		/// Initializes a new <see cref="ToolKeyEventArgs"/> instance.
		/// </summary>
		/// <param name="tool">The associated <see cref="ToolBase"/>.</param>
		/// <param name="keyData">The associated <see cref="MonoKeys"/> instance.</param>
		public ToolKeyEventArgs( ToolBase tool, MonoKeys keyData)
            : base(keyData, 0)
		{
			this.m_tool = tool;
		}

        #endregion ToolKeyEventArgs Constructor

        #region Tool Property

        /// <summary>
        /// The initializer runs before the constructor body, which then sets the tool.
        /// </summary>
        private readonly ToolBase m_tool = null;

        /// <summary>
        /// The associated Tool.
        /// </summary>
        public ToolBase Tool
        {
            get
            {
                return this.m_tool;
            }
        }

        #endregion Tool Property
    }

    #endregion ToolKeyEventArgs
}
