using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Base of the sub-objects of the controls (appearances, tabs, tools, nodes, ...): it tells its
	/// listeners of property changes through SubObjectPropChanged and of its end through
	/// SubObjectDisposed, and carries a Tag.
	/// </summary>
	[Serializable]
	public abstract class SubObjectBase : DisposableObject
	{
		/// <summary>
		/// The name under which Tag is serialized.
		/// </summary>
		public const string TagSerializationName = "Tag";

		/// <summary>
		/// Ids of the properties that SubObjectBase and KeyedSubObjectBase notify themselves.
		/// </summary>
		public enum NotifyId
		{
			Key,
			Tag,
		}

		[NonSerialized]
		private SubObjectPropChangeEventHandler subObjectPropChanged;
		[NonSerialized]
		private SubObjectDisposedEventHandler subObjectDisposed;
		[NonSerialized]
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		/// <summary>
		/// The value of Tag (derived classes copy it when they clone).
		/// </summary>
		protected internal object tagValue;

		/// <summary>
		/// Raised after a property of this object (or of one of its sub-objects) changed.
		/// </summary>
		public event SubObjectPropChangeEventHandler SubObjectPropChanged
		{
			add { this.subObjectPropChanged += value; }
			remove { this.subObjectPropChanged -= value; }
		}

		/// <summary>
		/// Raised when this object is disposed.
		/// </summary>
		public event SubObjectDisposedEventHandler SubObjectDisposed
		{
			add { this.subObjectDisposed += value; }
			remove { this.subObjectDisposed -= value; }
		}

		/// <summary>
		/// True while someone listens to SubObjectPropChanged.
		/// </summary>
		[Browsable(false)]
		public bool HasListeners
		{
			get { return this.subObjectPropChanged != null; }
		}

		/// <summary>
		/// Any object the application keeps with this one.
		/// </summary>
		[DefaultValue(null)]
		public object Tag
		{
			get { return this.tagValue; }
			set
			{
				if (this.tagValue == value)
					return;

				this.tagValue = value;
				this.NotifyPropChange(NotifyId.Tag);
			}
		}

		/// <summary>
		/// The handler to hook to the SubObjectPropChanged event of sub-objects: it passes their
		/// changes to OnSubObjectPropChanged.
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if (this.subObjectPropChangeHandler == null)
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);

				return this.subObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Tells the listeners that a property changed.
		/// </summary>
		protected internal virtual void NotifyPropChange(Enum propId)
		{
			this.NotifyPropChange(propId, null);
		}

		/// <summary>
		/// Tells the listeners that a property changed, because of the trigger change of a
		/// sub-object (or null).
		/// </summary>
		protected internal virtual void NotifyPropChange(Enum propId, PropChangeInfo trigger)
		{
			SubObjectPropChangeEventHandler handler = this.subObjectPropChanged;

			if (handler != null)
				handler(new PropChangeInfo(this, propId, trigger));
		}

		/// <summary>
		/// Passes a change on to the listeners as it is (used by objects that stand for another).
		/// </summary>
		protected void NotifyPropChange(PropChangeInfo propChange)
		{
			SubObjectPropChangeEventHandler handler = this.subObjectPropChanged;

			if (handler != null && propChange != null)
				handler(propChange);
		}

		/// <summary>
		/// Raised when the object is added to a sub-objects collection.
		/// </summary>
		public event EventHandler Added;

		/// <summary>
		/// Raised when the object is removed from a sub-objects collection.
		/// </summary>
		public event EventHandler Removed;

		internal void OnAdded()
		{
			if (this.Added != null)
				this.Added(this, EventArgs.Empty);
		}

		internal void OnRemoved()
		{
			if (this.Removed != null)
				this.Removed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called when a sub-object hooked through SubObjectPropChangeHandler changed.
		/// </summary>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
		}

		/// <summary>
		/// Sets the Tag without a change notice (used when an object is set up as a copy).
		/// </summary>
		protected void InitializeTag(object tag)
		{
			this.tagValue = tag;
		}

		/// <summary>
		/// True when Tag holds a value worth saving.
		/// </summary>
		protected bool ShouldSerializeTag()
		{
			return this.tagValue != null;
		}

		/// <summary>
		/// Clears the Tag.
		/// </summary>
		public void ResetTag()
		{
			this.Tag = null;
		}

		/// <summary>
		/// True when any property differs from its default.
		/// </summary>
		public virtual bool ShouldSerialize()
		{
			return this.ShouldSerializeTag();
		}

		/// <summary>
		/// Sets the properties back to their defaults.
		/// </summary>
		public virtual void Reset()
		{
			this.ResetTag();
		}

		public override void Dispose()
		{
			if (this.IsDisposed)
				return;

			base.Dispose();

			SubObjectDisposedEventHandler handler = this.subObjectDisposed;

			if (handler != null)
				handler(this);

			this.subObjectPropChanged = null;
			this.subObjectDisposed = null;
		}
	}
}
