/*
 * Panel that tracks its last auto-scroll point and rechecks whether it can scroll whenever
 * AutoScroll, visibility or control creation changes. VerifyAutoScroll reads CanScroll and calls
 * the activate or deactivate step inside a try block. A SecurityException there sets a flag that
 * ends all later checks and makes CanSubclass false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;

namespace Allabex.Core.MonoControls{
	[ToolboxItem(false)]
	public class MonoIGPanel : MonoPanel {

		Point lastAutoScrollPoint;
		Object subClasser;
		bool securityExceptionEncountered;

		public bool AutoScroll
		{
			get => base.AutoScroll;

			set {
				base.AutoScroll = value;
				VerifyAutoScroll();
			}
		}

		/// <summary>
		/// False for a disposed, disposing, hidden or handle-less panel, which sends
		/// VerifyAutoScroll down the deactivate path.
		/// </summary>
		protected virtual bool CanScroll {

			get {

				if (IsDisposed || Disposing || !Visible || !IsHandleCreated)
					return false;

				return AutoScroll;
		    }
		}

		protected bool CanSubclass => !securityExceptionEncountered;

		internal Point LastAutoScrollPoint {
			get => lastAutoScrollPoint;

			set => lastAutoScrollPoint = value;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A SecurityException while releasing the subclasser is swallowed, so base.Dispose
				// still runs.
				if(subClasser != null)
				{
					try
					{
						DeactivateSubClasser();
						subClasser = null;
	                    System.Security.CodeAccessPermission.RevertAssert();
					}
					catch (SecurityException) {}
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			VerifyAutoScroll();
		}

		protected internal override Point ScrollToControl(MonoControl activeControl)
		{
			var p = base.ScrollToControl(activeControl);

			// Invalidating only on a changed point means repeated scrolls to the same place cause
			// no repaint.
			if(LastAutoScrollPoint != p) {
				LastAutoScrollPoint = p;
				Invalidate();
			}

			return p;
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			VerifyAutoScroll();
		}

		protected void VerifyAutoScroll() {

			if(securityExceptionEncountered)
				return;

			var canScroll = CanScroll;

			// When scrolling is off and no subclasser is held there is nothing to undo, so the
			// permission set is never built.
			if(!canScroll && subClasser is null)
				return;

			try {

				var permissions = new PermissionSet(null);
				permissions.AddPermission(new SecurityPermission
				                          (SecurityPermissionFlag.UnmanagedCode));
				permissions.AddPermission(new UIPermission
				                          (UIPermissionWindow.SafeTopLevelWindows));

				if (!canScroll)
					DeactivateSubClasser();
				else
					ActivateSubClasser();

    		    System.Security.CodeAccessPermission.RevertAssert();
	            System.Security.CodeAccessPermission.RevertAssert();
			}
			catch (SecurityException)
			{
				// Once set, this flag makes every later call return at once and turns CanSubclass
				// false.
				securityExceptionEncountered = true;
			}
		}

		void ActivateSubClasser()
		{
		}

		void DeactivateSubClasser() {
		}

		// Wouldn't paint transparent background

		protected void PaintTransparentBackground
			(Graphics g, Rectangle clipRectangle) {
		}
	}
}
