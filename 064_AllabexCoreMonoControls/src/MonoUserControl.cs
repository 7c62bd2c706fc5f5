/*
 * Adds a Load event to a container control, storing its handlers in the inherited Events list
 * under a shared static key and raising it each time OnCreateControl runs.
 */
using System;
using GLib;
using System.Runtime.Remoting;
using System.Security.Permissions;
using Gdk;
using Gtk;

using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls
{
	[Serializable()]
	public class MonoUserControl : MonoContainerControl
	{

		/// <summary>
		/// One key object shared by all instances; each control's Events list files Load handlers
		/// under it.
		/// </summary>
		private static readonly global::System.Object EVENT_LOAD = new object();
		private global::Allabex.Core.MonoControls.MonoBorderStyle borderStyle;

		public MonoBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if (this.borderStyle != value)
				{
					if (!global::Allabex.Core.MonoControls.MonoClientUtils.IsEnumValid(value, (int)value, 0, 2))
					{
					}
					this.borderStyle = value;
				}
			}
		}

		public event EventHandler Load
		{
			add
			{
				this.Events.AddHandler(global::Allabex.Core.MonoControls.MonoUserControl.EVENT_LOAD, value);
			}
			remove
			{
				this.Events.RemoveHandler(global::Allabex.Core.MonoControls.MonoUserControl.EVENT_LOAD, value);
			}
		}

		public MonoUserControl()
		{
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The base creation step runs first, so Load handlers are called after it completes.
			this.OnLoad(EventArgs.Empty);
		}

		protected virtual void OnLoad(EventArgs e)
		{
			// The lookup gives null when no handler was added, and the call is skipped.
			EventHandler handler = (EventHandler)(this.Events[global::Allabex.Core.MonoControls.MonoUserControl.EVENT_LOAD]);
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
