using System;
using System.Collections;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The data bindings of a control. A binding added here is attached to the control's binding
	/// context at once when the control has one, otherwise when it gets one.
	/// </summary>
	public class MonoControlBindingsCollection : IEnumerable
	{
		private readonly MonoControl control;
		private readonly List<MonoBinding> bindings = new List<MonoBinding>();

		public MonoControlBindingsCollection(MonoControl control)
		{
			this.control = control;
		}

		public MonoControl Control
		{
			get { return this.control; }
		}

		public int Count
		{
			get { return this.bindings.Count; }
		}

		public MonoBinding this[int index]
		{
			get { return this.bindings[index]; }
		}

		/// <summary>
		/// The binding of the property (compared without case), or null.
		/// </summary>
		public MonoBinding this[string propertyName]
		{
			get
			{
				foreach (MonoBinding binding in this.bindings)
				{
					if (string.Equals(binding.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase))
						return binding;
				}

				return null;
			}
		}

		public MonoBinding Add(string propertyName, object dataSource, string dataMember)
		{
			return this.Add(propertyName, dataSource, dataMember, false);
		}

		public MonoBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled)
		{
			MonoBinding binding = new MonoBinding(propertyName, dataSource, dataMember, formattingEnabled);
			this.Add(binding);
			return binding;
		}

		public MonoBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled, MonoDataSourceUpdateMode updateMode)
		{
			MonoBinding binding = new MonoBinding(propertyName, dataSource, dataMember, formattingEnabled);
			binding.DataSourceUpdateMode = updateMode;
			this.Add(binding);
			return binding;
		}

		/// <summary>
		/// Adds the binding; a property can be bound only once.
		/// </summary>
		public void Add(MonoBinding binding)
		{
			if (binding == null)
				throw new ArgumentNullException("binding");

			if (this[binding.PropertyName] != null)
				throw new ArgumentException(binding.PropertyName, "binding");

			binding.SetControl(this.control);
			this.bindings.Add(binding);

			MonoBindingContext context = this.control.BindingContext;
			if (context != null)
				MonoBindingContext.UpdateBinding(context, binding);
		}

		public void Remove(MonoBinding binding)
		{
			if (!this.bindings.Remove(binding))
				return;

			binding.SetBindingManager(null);
			binding.SetControl(null);
		}

		public void RemoveAt(int index)
		{
			this.Remove(this.bindings[index]);
		}

		public void Clear()
		{
			foreach (MonoBinding binding in this.bindings.ToArray())
				this.Remove(binding);
		}

		public IEnumerator GetEnumerator()
		{
			return this.bindings.GetEnumerator();
		}
	}
}
