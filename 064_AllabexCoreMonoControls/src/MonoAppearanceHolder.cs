/*
 * Holds the appearance for one owner in one of three forms: a directly owned MonoAppearance, a
 * LinkedAppearance, or only the internal ID of an appearance shared in a
 * MonoAppearancesCollection. The Appearance getter resolves these lazily and caches the result,
 * creating a new MonoAppearance when none applies. The holder forwards the appearance's
 * SubObjectPropChanged notifications to its own subscribers. Reset detaches the current
 * appearance, and the setter, Clone and InitializeFrom go through it or copy fields so the
 * subscription and Holder links stay consistent.
 */
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	public class MonoAppearanceHolder
	{
		private MonoAppearancesCollection collection;
		private MonoAppearanceBase appearance;
		private LinkedAppearance linkedAppearance;
		private int internalId;
		private SubObjectPropChangeEventHandler propChangedDelegate;
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;
		/// <summary>
		/// Created once per holder, so += and -= act on the same delegate instance.
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler => subObjectPropChangeHandler ?? (subObjectPropChangeHandler = OnSubObjectPropChanged);

		public MonoAppearancesCollection Collection
		{
			get => collection;
			set => collection = value;
		}
		public MonoAppearanceBase RootAppearance => Appearance is LinkedAppearance
			? ((LinkedAppearance) Appearance).RootMonoAppearance
			: Appearance;

		public MonoAppearanceBase Appearance
		{
			// Reading the value fills the appearance field, so HasAppearance becomes true even on
			// an empty holder, which then gets a new MonoAppearance. An appearance found by ID is
			// shared and is not given this holder as its Holder.
			get
			{
				if (appearance != null)
				{
					if (appearance.Holder == null) appearance.Holder = this;
					return appearance;
				}

				if (appearance == null && linkedAppearance != null)
				{
					appearance = linkedAppearance.RootMonoAppearance;
					appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
					appearance.Holder = this;
				}

				// An ID reference resolves to the shared appearance of the collection.
				if (appearance == null && internalId != 0 && collection != null)
				{
					appearance = collection.GetAppearanceFromInternalID(internalId);
					if (appearance != null) appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
				}

				if (appearance == null)
				{
					appearance = new MonoAppearance();
					appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
					appearance.Holder = this;
				}

				return appearance;
			}
			// Reset runs first so the previous appearance is detached before anything new is
			// linked. A linked appearance with ID 0 is cloned and owned; one with a non-zero ID is
			// kept by ID and resolved on the next get.
			set
			{
				Reset();
				if (value is LinkedAppearance)
				{
					if (value.InternalID == 0)
					{
						appearance = ((LinkedAppearance) value).RootMonoAppearance.Clone() as MonoAppearanceBase;
						if (appearance != null)
						{
							appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
							if (appearance.Holder != null) return;
							appearance.Holder = this;
						}
					}
					else
					{
						internalId = value.InternalID;
						linkedAppearance = value as LinkedAppearance;
					}
				}
				else if (value != null && value.InternalID != 0 && Collection != null && Collection.Contains(value))
					internalId = value.InternalID;
				else
				{
					appearance = value;
					if (appearance == null) return;
					appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
					if (appearance.Holder != null) return;
					appearance.Holder = this;
				}
			}
		}

		public bool HasAppearance => appearance != null || internalId != 0;

		public event SubObjectPropChangeEventHandler SubObjectPropChanged
		{
			add =>	propChangedDelegate = propChangedDelegate == null
							? value
							: propChangedDelegate + value;
			remove => propChangedDelegate -= value;
		}

		protected void OnSubObjectPropChanged(PropChangeInfo propChange) => propChangedDelegate?.Invoke(propChange);

		public MonoAppearanceHolder Clone()
		{
			// MemberwiseClone copies the handler and subscriber fields. Clearing them stops the
			// clone from raising the original's subscribers and lets it build a handler bound to
			// itself.
			var clone = (MonoAppearanceHolder) MemberwiseClone();
			clone.subObjectPropChangeHandler = null;
			clone.propChangedDelegate = null;
			// Only an owned appearance is deep-copied. One that lives in the collection is
			// cleared, so the clone resolves it through the copied ID.
			if (appearance != null)
				if (collection == null || !collection.Contains(appearance))
				{
					clone.Appearance = (MonoAppearanceBase) appearance.Clone();
					// Holder is set explicitly because the setter leaves it unchanged when the
					// copy already carries one.
					clone.Appearance.Holder = clone;
				}
				else
					clone.appearance = null;
			return clone;
		}

		public void Reset()
		{
			if (appearance != null)
			{
				// Clears Holder only when this holder owns the appearance, so a shared appearance
				// keeps its other owner.
				if (appearance.Holder == this) appearance.Holder = null;
				appearance.SubObjectPropChanged -= SubObjectPropChangeHandler;
				appearance = null;
			}
			linkedAppearance = null;
			internalId = 0;
		}

		public void InitializeFrom(MonoAppearanceHolder source)
		{
			Reset();
			// Only a directly held MonoAppearance is copied, as a clone. Otherwise just the ID is
			// taken, so a linked appearance on the source is not carried over.
			if (source.appearance != null && source.appearance is MonoAppearance)
			{
				if (this.appearance != null)
					this.appearance.SubObjectPropChanged -= SubObjectPropChangeHandler;

				this.appearance = source.appearance.Clone() as MonoAppearance;

				if (this.appearance != null)
					this.appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
			}
			else
				internalId = source.internalId;
		}
	}
}
