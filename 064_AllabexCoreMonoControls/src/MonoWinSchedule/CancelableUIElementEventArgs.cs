using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Event arguments for events corresponding to UIElements.
	/// </summary>
	public class CancelableUIElementEventArgs : CancelEventArgs
	{
		private MonoUIElement uiElement;

		/// <summary>
		/// Constructor for the CancelableUIElementEventArgs class.
		/// </summary>
		public CancelableUIElementEventArgs(MonoUIElement element) 
		{			
			this.UIElement = element;
		}

		/// <summary>
        /// Returns the UIElement about which the event is being raised
        /// </summary>        
        public MonoUIElement UIElement {
			get { return this.uiElement; }
			// Set only by the constructor, so handlers can cancel but not replace the element; it
			// is null if null was passed.
			private set { this.uiElement = value; }
		}
    }
}
