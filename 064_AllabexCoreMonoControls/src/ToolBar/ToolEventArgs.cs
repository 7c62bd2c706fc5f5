using System;

namespace Allabex.Core.MonoControls.ToolBar
{
    #region ToolClickEventArgs

    /// <summary>
    /// Event arguments for tool click events.
    /// </summary>
    public class ToolClickEventArgs : ToolEventArgs
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tool">The clicked <see cref="ToolBase"/>.</param>
        public ToolClickEventArgs(ToolBase tool)
            : base(tool)
        {
        }

        #endregion //Constructor
    }
    #endregion //ToolClickEventArgs

    #region ToolEventArgs

    /// <summary>
    /// Tool event arguments class.
    /// </summary>
    public class ToolEventArgs : System.EventArgs
    {
        #region Private Vars

        /// <summary>
        /// Readonly and may be null; the constructor does not check it.
        /// </summary>
        private readonly ToolBase m_tool;

        #endregion //Private Vars

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tool">Tool associated with the event.</param>
        public ToolEventArgs(ToolBase tool)
        {
            this.m_tool = tool;
        }

        #endregion //Constructor

        #region Tool

        /// <summary>
        /// Gets the <see cref="ToolBase"/> associated with the event.
        /// </summary>
        public ToolBase Tool
        {
            get
            {
                return this.m_tool;
            }
        }

        #endregion //Tool

    }

    #endregion //ToolEventArgs
}
