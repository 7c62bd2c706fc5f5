using System;
using Allabex.Core.MonoControls.MonoGtkEditors;
using System.ComponentModel;

namespace Allabex.Core.MonoViews.Controls
{
	/// <summary>
	/// Combo box which can cancel its own DropDown event.
	/// </summary>
	public class CancellableComboBox : MonoComboEditor
	{
		#region Constructors
		public CancellableComboBox()
		{

		}
		#endregion

		#region Overrides
		#region OnDropDown
		/// <summary>
		/// Trap the drop down event to see if we should cancel it.
		/// </summary>
		/// <param name="sender">DropDown list object</param>
		/// <param name="e">Event arguments</param>
		protected override void OnDropDown(object sender, EventArgs e)
		{
			ReDropDownCancelEventHandler handler = (ReDropDownCancelEventHandler)Events[EVENT_CANCELLABLE_DROPDOWN];

			// With no listeners the drop down goes ahead unchanged.
			if (handler != null)
			{
				// New args on each raise, so Cancel and ReDropDown start false. All listeners
				// share this instance, so the last one to set a value decides.
				ReDropDownCancelEventArgs ee = new ReDropDownCancelEventArgs();
				handler(this, ee);

				// cancel if required
				if (ee.Cancel)
				{
					// Cancelling skips base.OnDropDown, and the list opens again only when a
					// listener set ReDropDown.
					DoDropDown(ee.ReDropDown);
					return;
				}
			}

			base.OnDropDown(sender, e);
		}
		#endregion
		#endregion

		#region Methods
		#region DoDropDown
		/// <summary>
		/// Optionally display the drop down.
		/// </summary>
		public void DoDropDown(bool reDropDown)
		{
			if (reDropDown)
			{
				DropDown();
			}
		}
		#endregion
		#endregion

		#region Static fields
		private static readonly object EVENT_CANCELLABLE_DROPDOWN = new object();
		#endregion

		#region Events
		/// <summary>
		/// This event is raised before the drop down is done.
		/// </summary>
		public event ReDropDownCancelEventHandler BeforeDropDown
		{
			add { Events.AddHandler(EVENT_CANCELLABLE_DROPDOWN, value); }
			remove{ Events.RemoveHandler(EVENT_CANCELLABLE_DROPDOWN, value); }
		}
		#endregion
	}

	#region Classes
	#region ReDropDownCancelEventArgs
	public class ReDropDownCancelEventArgs : CancelEventArgs
	{
		private bool m_reDropDown;

		public bool ReDropDown
		{
			get
			{
				return m_reDropDown;
			}
			set
			{
				// Setting this to false leaves Cancel unchanged.
				m_reDropDown = value;

				// a redrop down always cancels the original drop down
				if (value)
					Cancel = true;
			}
		}

		public ReDropDownCancelEventArgs()
			: this(false, false)
		{ }

		public ReDropDownCancelEventArgs(bool cancel)
			: this(cancel, false)
		{ }

		public ReDropDownCancelEventArgs(bool cancel, bool reDropDown)
			: base(cancel)
		{
			// Goes through the setter, so (false, true) still ends with Cancel true.
			ReDropDown = reDropDown;
		}
	}
	#endregion
	#endregion
}
