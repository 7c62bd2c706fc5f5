using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// A sub-object with a key, unique in the collection that holds it (its PrimaryCollection).
	/// </summary>
	[Serializable]
	public abstract class KeyedSubObjectBase : SubObjectBase, IKeyedSubObjectEx
	{
		private string key;
		[NonSerialized]
		private string keyLowercaseInterned;
		[NonSerialized]
		private KeyedSubObjectsCollectionBase primaryCollection;

		protected KeyedSubObjectBase()
		{
		}

		protected KeyedSubObjectBase(string key)
		{
			this.key = key;
		}

		/// <summary>
		/// The key; a new key is checked against the other keys of the primary collection.
		/// </summary>
		[DefaultValue("")]
		public virtual string Key
		{
			get { return this.key == null ? string.Empty : this.key; }
			set
			{
				if (string.Equals(this.key, value))
					return;

				if (this.primaryCollection != null)
				{
					this.primaryCollection.ValidateKey(value, this);
					this.primaryCollection.OnKeyChanging(this, this.key, value);
				}

				this.key = value;
				this.keyLowercaseInterned = null;

				this.NotifyPropChange(NotifyId.Key);
			}
		}

		/// <summary>
		/// The collection that owns this object, or null.
		/// </summary>
		[Browsable(false)]
		public KeyedSubObjectsCollectionBase PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}

		string IKeyedSubObjectEx.KeyLowercaseInterned
		{
			get
			{
				if (this.keyLowercaseInterned == null)
					this.keyLowercaseInterned = string.Intern(this.Key.ToLower(CultureInfo.CurrentCulture));

				return this.keyLowercaseInterned;
			}
		}

		/// <summary>
		/// True when the key is not empty.
		/// </summary>
		protected bool ShouldSerializeKey()
		{
			return this.Key.Length > 0;
		}

		/// <summary>
		/// Clears the key.
		/// </summary>
		public void ResetKey()
		{
			this.Key = null;
		}

		/// <summary>
		/// Called when the object is added to a collection: the first one becomes its primary
		/// collection.
		/// </summary>
		protected virtual void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			if (this.primaryCollection == null)
				this.primaryCollection = primaryCollection;
		}

		/// <summary>
		/// Called when the object is removed from a collection.
		/// </summary>
		protected virtual void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			if (this.primaryCollection == primaryCollection)
				this.primaryCollection = null;
		}

		void IKeyedSubObject.OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			this.OnAddedToCollection(primaryCollection);
		}

		void IKeyedSubObject.OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			this.OnRemovedFromCollection(primaryCollection);
		}

		public override string ToString()
		{
			return this.Key;
		}
	}
}
