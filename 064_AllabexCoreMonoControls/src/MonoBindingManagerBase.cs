using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.MonoControls.Binding;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Keeps the current item of a data source for the bindings attached to it.
	/// </summary>
	public abstract class MonoBindingManagerBase
	{
		private readonly List<MonoBinding> bindings = new List<MonoBinding>();

		public event EventHandler CurrentChanged;
		public event EventHandler CurrentItemChanged;
		public event EventHandler PositionChanged;
		public event MonoBindingManagerDataErrorEventHandler DataError;

		/// <summary>
		/// The bindings attached to this manager.
		/// </summary>
		public IList<MonoBinding> Bindings
		{
			get { return this.bindings; }
		}

		public abstract int Count { get; }

		public abstract object Current { get; }

		public abstract int Position { get; set; }

		/// <summary>
		/// The properties of the items of the data source.
		/// </summary>
		public abstract PropertyDescriptorCollection GetItemProperties();

		/// <summary>
		/// Writes the values of all attached bindings to the current item.
		/// </summary>
		public void EndCurrentEdit()
		{
			foreach (MonoBinding binding in this.bindings.ToArray())
				binding.WriteValue();
		}

		internal void AddBinding(MonoBinding binding)
		{
			if (!this.bindings.Contains(binding))
				this.bindings.Add(binding);
		}

		internal void RemoveBinding(MonoBinding binding)
		{
			this.bindings.Remove(binding);
		}

		/// <summary>
		/// Reads the current item into all attached controls.
		/// </summary>
		protected void PushData()
		{
			foreach (MonoBinding binding in this.bindings.ToArray())
				binding.ReadValue();
		}

		protected virtual void OnCurrentChanged(EventArgs e)
		{
			this.PushData();

			if (this.CurrentChanged != null)
				this.CurrentChanged(this, e);
		}

		protected virtual void OnCurrentItemChanged(EventArgs e)
		{
			this.PushData();

			if (this.CurrentItemChanged != null)
				this.CurrentItemChanged(this, e);
		}

		protected virtual void OnPositionChanged(EventArgs e)
		{
			if (this.PositionChanged != null)
				this.PositionChanged(this, e);
		}

		internal void OnDataError(Exception e)
		{
			if (this.DataError != null)
				this.DataError(this, new MonoBindingManagerDataErrorEventArgs(e));
		}
	}
}
