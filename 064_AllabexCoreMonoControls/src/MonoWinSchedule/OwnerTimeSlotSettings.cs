/*
 * Holds an owner's timeslot settings and adds a collection of time-range appearances to the base
 * settings, created the first time it is read. Change notifications from that collection are
 * caught in OnSubObjectPropChanged and passed on under the TimeRangeAppearances id. Changes from
 * other sub-objects go to the base handler. ShouldSerialize, Reset and OnDispose each combine the
 * base behaviour with the collection-specific helper.
 */
using System;
using System.Runtime.Serialization;
using Allabex.Core.MonoControls.Shared;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Provides visal settings of a timeslot in the <see cref="MonoWinScheduleControl"/>.
	/// </summary>
	[Serializable]
	public class OwnerTimeSlotSettings : TimeSlotSettings
	{
		#region Private Variables

		/// <summary>
		/// Stays null until the TimeRangeAppearances getter first runs.
		/// </summary>
		private TimeRangeAppearancesCollection timeRangeAppearances;

		#endregion Private Variables

		#region Public Properties

		/// <summary>
		/// Gets a collection of <see cref="TimeRangeAppearance"/> instances.
		/// </summary>
		public TimeRangeAppearancesCollection TimeRangeAppearances
		{
			get
			{
				if (null == this.timeRangeAppearances)
				{
					this.timeRangeAppearances = new TimeRangeAppearancesCollection();
					// This subscription is what routes changes inside the collection to
					// OnSubObjectPropChanged on this instance.
					this.timeRangeAppearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.timeRangeAppearances;
			}
		}

		#endregion Public Properties

		#region Constructors

		internal OwnerTimeSlotSettings()
		{
		}

		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected OwnerTimeSlotSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors

		#region Public Methods

		#region ShouldSerializeTimeRangeAppearances

		internal bool ShouldSerializeTimeRangeAppearances()
		{
			return false;
		}

		#endregion ShouldSerializeTimeRangeAppearances

		#region ResetTimeRangeAppearances

		internal void ResetTimeRangeAppearances()
		{
		}

		#endregion ResetTimeRangeAppearances

		#endregion Public Methods

		#region Methods

		#region Base Class Overrides

		#region OnSubObjectPropChanged

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// This is a reference comparison, so only the collection created by the getter is
			// reported as TimeRangeAppearances. Every other source keeps the base class handling.
			if (propChange.Source == this.timeRangeAppearances)
				NotifyPropChange(PropertyIds.TimeRangeAppearances, propChange);
			else
				base.OnSubObjectPropChanged(propChange);
		}

		#endregion OnSubObjectPropChanged

		#region OnDispose

		/// <summary>
		/// Overridden. Disposes the instance.
		/// </summary>
		protected override void OnDispose()
		{
			this.ResetTimeRangeAppearances();
			base.OnDispose();
		}

		#endregion OnDispose

		#endregion Base Class Overrides

		#region ResolveTimeSlotAppearance

		internal void ResolveTimeSlotAppearance(ref TimeSpan timeSlotStart, ref TimeSpan timeSlotEnd, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		#endregion ResolveTimeSlotAppearance

		#endregion Methods

		#region ISerializable/IXmlSerializable Implementations

		#region Base Class Overrides

		#region ShouldSerialize

		public override 
			bool ShouldSerialize()
		{
			// This is true when either the base or the collection helper asks for persistence;
			// with the helper returning false, the result equals the base result.
			return base.ShouldSerialize() || this.ShouldSerializeTimeRangeAppearances();
		}

		#endregion ShouldSerialize

		#region Reset

		public override void Reset()
		{
		    // The base state is reset first, and the collection-specific reset runs after it.
		    base.Reset();

			this.ResetTimeRangeAppearances();
		}

		#endregion Reset

		#endregion Base Class Overrides
		#endregion ISerializable/IXmlSerializable Implementations
	}
}
