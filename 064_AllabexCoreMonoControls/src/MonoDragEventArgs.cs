using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the DragEnter, DragOver and DragDrop events: the dragged data, the key state, the
	/// pointer position and the effects.
	/// </summary>
	public class MonoDragEventArgs : EventArgs
	{
		private readonly IDataObject data;
		private readonly int keyState;
		private readonly int x;
		private readonly int y;
		private readonly MonoDragDropEffects allowedEffect;

		public MonoDragEventArgs(IDataObject data, int keyState, int x, int y, MonoDragDropEffects allowedEffect, MonoDragDropEffects effect)
		{
			this.data = data;
			this.keyState = keyState;
			this.x = x;
			this.y = y;
			this.allowedEffect = allowedEffect;
			this.Effect = effect;
		}

		public IDataObject Data
		{
			get { return this.data; }
		}

		public int KeyState
		{
			get { return this.keyState; }
		}

		public int X
		{
			get { return this.x; }
		}

		public int Y
		{
			get { return this.y; }
		}

		public MonoDragDropEffects AllowedEffect
		{
			get { return this.allowedEffect; }
		}

		/// <summary>
		/// The effect the target chooses.
		/// </summary>
		public MonoDragDropEffects Effect { get; set; }

		/// <summary>
		/// The GTK drop event behind a DragDrop event, or null.
		/// </summary>
		public Gtk.DragDropArgs DragDropArgs { get; set; }
	}
}
