using System;

using System.Runtime.InteropServices;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Carries the clicked link and the mouse button; both are fixed once constructed.
    /// </summary>
    [ComVisible(true)]
    public class MonoLinkLabelLinkClickedEventArgs : EventArgs
    {
        #region Private Vars

        private readonly MonoLinkLabel.Link link;
        private readonly MonoMouseButtons button;

        #endregion Private Var

        #region Public Properties

        /// <summary>
        /// Indicates which mouse buttons were pressed when the <see cref="Link"/> was clicked.
        /// </summary>
        public MonoMouseButtons Button
        {

            get
            {
                return button;
            }
        }

        /// <summary>
        /// Returns the <see cref="MonoLinkLabel.Link"/> that was clicked.
        /// </summary>
        public MonoLinkLabel.Link Link
        {
            get
            {
                return link;
            }
        }
        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructor for the <b>MonoLinkLabelLinkClickedEventArgs</b>. Initializes a new instance of the <see cref="MonoLinkLabelLinkClickedEventArgs"/> class with the specified <see cref="MonoLinkLabel.Link"/> .
        /// </summary>
        /// <param name="link"><see cref="MonoLinkLabel.Link"/> that was clicked in the <see cref="MonoLinkLabel"/>.</param> 
        public MonoLinkLabelLinkClickedEventArgs(MonoLinkLabel.Link link)
        {
            this.link = link;

            // Without an explicit button the click is reported as a left-button click.
            this.button = MonoMouseButtons.Left;
        }

        /// <summary>
        /// Constructor for the <b>MonoLinkLabelLinkClickedEventArgs</b>. Initializes a new instance of the <c>MonoLinkLabelLinkClickedEventArgs</c> class with the specified <see cref="MonoLinkLabel.Link"/> and <see cref="MonoMouseButtons"/> .
        /// </summary>
        /// <param name="link"><see cref="MonoLinkLabel.Link"/> that was clicked in the <see cref="MonoLinkLabel"/>.</param>
        /// <param name="button">one of the <see cref="MonoMouseButtons"/> values indicating which mouse button was pressed.</param>
        public MonoLinkLabelLinkClickedEventArgs(MonoLinkLabel.Link link, MonoMouseButtons button)
            : this(link)
        {
            // The chained constructor has already set Left; this overwrites it with the given
            // button.
            this.button = button;
        }
        #endregion Constructor
    }
}
