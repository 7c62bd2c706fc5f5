using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Shared;


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Specifies the appearance of a <see cref="TimeRange"/>.
	/// </summary>
	[Serializable()]
	public class TimeRangeAppearance : 
		ISerializable, IComparable<TimeRangeAppearance>
	{
		#region Private Variables

		private TimeRange timeRange;
		private MonoAppearanceHolder appearanceHolder;

		#endregion Private Variables

		#region Public Properties

		#region TimeRange

		/// <summary>
		/// Gets the <see cref="TimeRange"/> that this instance applies to.
		/// </summary>
		public TimeRange TimeRange
		{
			get { return this.timeRange; }
		}

		#endregion TimeRange

		#region Appearance

		/// <summary>
		/// Gets the <see cref="MonoAppearanceBase"/> that specifies the settings
		/// of this time span.
		/// </summary>
		public MonoAppearanceBase Appearance
		{
			get { return this.appearanceHolder.Appearance; }
		}

		#endregion Appearance

		#region AppearanceHolder Internal

		internal MonoAppearanceHolder AppearanceHolder
		{
			get { return this.appearanceHolder; }
		}

		#endregion AppearanceHolder Internal
		#endregion Public Properties

		#region Constructor

		/// <summary>
		/// The range and holder are kept as given, so later changes to the range object are seen by
		/// this appearance.
		/// </summary>
		internal TimeRangeAppearance( TimeRange timeRange, MonoAppearanceHolder appearanceHolder )
		{
			this.timeRange = timeRange;
			this.appearanceHolder = appearanceHolder;
		}

		#endregion Constructor

		#region Deserialization Constructor

		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected TimeRangeAppearance( SerializationInfo info, StreamingContext context )
		{
		}

		#endregion Deserialization Constructor

		#region Methods

		#region Internal Methods

		#region ResolveAppearance

		internal void ResolveAppearance( ref TimeSpan timeSlotStart, ref TimeSpan timeSlotEnd, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
			// Uses the range's half-open test, so a slot starting exactly at the range end gets no
			// appearance from it.
			if ( !this.timeRange.IsInRange( timeSlotStart, timeSlotEnd ) )
				return;

			// The appearance is merged into the caller's data for the requested properties only
			// when the slot lies in the range.
			this.appearanceHolder.Appearance.MergeData( ref appearance, ref requestedProps );
		}

		#endregion ResolveAppearance

		#endregion Internal Methods

		#region Base Class Overrides

		#region ToString

		/// <summary>
		/// Returns the string representation.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> representing this <see cref="TimeRange"/>
		/// </returns>
		public override string ToString()
		{
			return this.timeRange.ToString();
		}

		#endregion ToString 

		#endregion Base Class Overrides

		#endregion Methods

		#region ISerializable/IXmlSerializable Implementations

		#region GetObjectData

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}		

		#endregion GetObjectData

		#endregion ISerializable/IXmlSerializable Implementations

		#region IComparable<TimeRangeAppearance> Implementation

		#region CompareTo

		int IComparable<TimeRangeAppearance>.CompareTo( TimeRangeAppearance other )
		{
			TimeRange range1 = this.TimeRange;
			TimeRange range2 = (other == null) ? null : other.TimeRange;

			// A missing other range compares as equal; this instance's own range is assumed not
			// null.
			return (range2 == null) ? 0 : range1.StartTime.CompareTo( range2.StartTime );
		}

		#endregion CompareTo 

		#endregion IComparable<TimeRangeAppearance> Implementation
	}
}
