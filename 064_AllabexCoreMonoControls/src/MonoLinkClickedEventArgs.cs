using System;
namespace Allabex.Core.MonoControls
{
    #region WebClickedEventargs
    /// <summary>
    /// Event argumnets for defining which link was clicked and overriding some properties.
    /// </summary>
    public class MonoLinkClickedEventArgs : System.EventArgs
    {
        #region Properties
        /// <summary>
        /// Get the pretended link href tag.
        /// </summary>
        public string LinkRef { get; private set; }

        /// <summary>
        /// Get the link inner text.
        /// </summary>
        public string LinkText { get; private set; }

        /// <summary>
        /// Get the context object of the clicked link.
        /// </summary>
        public object Context { get; private set; }

        /// <summary>
        /// Gets or sets whether the link is added to the visited links.
        /// </summary>
        public bool AddToVisitedLinks
        {
            get { return addToVisitedLinks; }
            set { addToVisitedLinks = value; }
        }
        /// <summary>
        /// Defaults to true; a handler sets it to false to keep the link out of the visited links.
        /// </summary>
        private bool addToVisitedLinks = true;

        /// <summary>
        /// Gets or sets whether the link is to be opened.
        /// </summary>
        public bool OpenLink
        {
            get { return openLink; }
            set { openLink = value; }
        }
        /// <summary>
        /// Defaults to true; a handler sets it to false to stop the link from being opened.
        /// </summary>
        private bool openLink = true;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public MonoLinkClickedEventArgs(string linkRef, string linkText, object context)
        {
            // Reference, text and context are fixed here; their setters are private, so handlers
            // can change only the two flags.
            LinkRef = linkRef;
            LinkText = linkText;
            Context = context;
        }

    }
    #endregion
}
