using System;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Describes a property change of a sub-object: the object that changed, the id of the
	/// property, and the change of a child object that caused it (the trigger), if any.
	/// </summary>
	public class PropChangeInfo
	{
		private readonly object source;
		private readonly Enum propId;
		private readonly PropChangeInfo trigger;

		public PropChangeInfo(object source, Enum propId, PropChangeInfo trigger)
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>
		/// The object whose property changed.
		/// </summary>
		public object Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// The id of the property that changed.
		/// </summary>
		public Enum PropId
		{
			get { return this.propId; }
		}

		/// <summary>
		/// The change of a sub-object that caused this one, or null.
		/// </summary>
		public PropChangeInfo Trigger
		{
			get { return this.trigger; }
		}

		/// <summary>
		/// Walks down the chain of triggers. With a null source it returns the original change
		/// (the last one in the chain); otherwise the first change in the chain, this one
		/// included, whose Source is the given object, or null when there is none.
		/// </summary>
		public PropChangeInfo FindTrigger(object source)
		{
			PropChangeInfo info = this;

			if (source == null)
			{
				while (info.trigger != null)
					info = info.trigger;

				return info;
			}

			while (info != null)
			{
				if (info.source == source)
					return info;

				info = info.trigger;
			}

			return null;
		}

		/// <summary>
		/// Returns the first change in the chain, this one included, with the given property id,
		/// or null.
		/// </summary>
		public PropChangeInfo FindPropId(Enum propId)
		{
			for (PropChangeInfo info = this; info != null; info = info.trigger)
			{
				if (info.propId != null && info.propId.Equals(propId))
					return info;
			}

			return null;
		}

		public override string ToString()
		{
			return string.Format("{0}.{1}", this.source == null ? "null" : this.source.GetType().Name, this.propId);
		}
	}
}
