/*
 * Event data for a link clicked in a desktop alert, giving the link type and the underlying link
 * click arguments, plus a CloseWindow flag that handlers may change.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public class DesktopAlertLinkClickedEventArgs : DesktopAlertEventArgsBase
    {
        public MonoDesktopAlertLinkType LinkType
        {
            get { return linkType; }
        }
        private MonoDesktopAlertLinkType linkType;

        public MonoLinkClickedEventArgs LinkClickedArgs
        {
            get { return linkClickedArgs; }
        }
        private MonoLinkClickedEventArgs linkClickedArgs;

        public bool CloseWindow
        {
            get { return closeWindow; }
            set { closeWindow = value; }
        }
        /// <summary>
        /// The initializer value of true is always overwritten by the constructor argument, so the
        /// raiser picks the starting value.
        /// </summary>
        private bool closeWindow = true;

        public DesktopAlertLinkClickedEventArgs(object windowInfo, 
                                                MonoLinkClickedEventArgs linkClickedArgs,
                                                MonoDesktopAlertLinkType linkType,
                                                bool closeWindow)
            : base(windowInfo)
        {
            this.linkType = linkType;
            // Unlike windowInfo in the base class, linkClickedArgs is stored without a null check.
            this.linkClickedArgs = linkClickedArgs;
            this.closeWindow = closeWindow;
        }
    }
}
