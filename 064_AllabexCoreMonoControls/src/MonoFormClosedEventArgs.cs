namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Provides data for the MonoCloseFormClosing event.
    /// </summary>
    public class MonoFormClosingEventArgs : System.ComponentModel.CancelEventArgs
    {
        #region Data

        /// <summary>
        /// Fixed at construction. Handlers can change Cancel, but not the reason.
        /// </summary>
        private readonly MonoCloseReason m_closeReason;

        #endregion //Data

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="MonoFormClosingEventArgs"/> with the specifed <paramref name="closeReason"/> and <paramref name="cancel"/> settings.
        /// </summary>
        /// <param name="closeReason"></param>
        /// <param name="cancel"></param>
        public MonoFormClosingEventArgs(MonoCloseReason closeReason, bool cancel) :
            base(cancel) => this.m_closeReason = closeReason;
        #endregion //Constructor

        #region Properties

        #region CloseReason

        /// <summary>
        /// Returns the reason for the Form closing.
        /// </summary>
        public MonoCloseReason CloseReason => this.m_closeReason;

        #endregion //CloseReason
        #endregion //Properties
    }

    #region MonoFormClosedEventArgs
    /// <summary>
    /// Provides data for the MonoCloseFormClosed event.
    /// </summary>
    public class MonoFormClosedEventArgs : System.EventArgs
    {
        #region Data

        /// <summary>
        /// Fixed at construction. The form has already closed, so there is nothing to cancel.
        /// </summary>
        private readonly MonoCloseReason m_closeReason;

        #endregion //Data

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="MonoFormClosedEventArgs"/> with the specifed <paramref name="closeReason"/>.
        /// </summary>
        /// <param name="closeReason"></param>
        public MonoFormClosedEventArgs(MonoCloseReason closeReason) => this.m_closeReason = closeReason;
        #endregion //Constructor

        #region Properties

        #region CloseReason

        /// <summary>
        /// Returns the reason for the Form being closed.
        /// </summary>
        public MonoCloseReason CloseReason => this.m_closeReason;

        #endregion //CloseReason
        #endregion //Properties
    }
    #endregion //MonoFormClosedEventArgs
}
