using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Allabex.Core.MonoControls.Shared;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Globalization;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Represents a span of time from a <see cref="TimeRangesCollection"/>.
	/// </summary>
	[Serializable()]
	public class TimeRange : SubObjectBase, 
		ISerializable, ICloneable, IComparable<TimeRange>
	{
		#region Private Variables

		private TimeSpan startTime;
		private TimeSpan endTime;

		#endregion Private Variables

		#region Public Constants

		/// <summary>
		/// The maximum <see cref="TimeSpan"/> value that a <see cref="TimeRange"/> can have.
		/// This value is equal to  <c>TimeSpan.FromHours(24)</c>.
		/// </summary>
		/// <remarks>
		/// <p class="body">The maximum value of <see cref="StartTime"/> minus <see cref="EndTime"/> is 24 hours.</p>
		/// <p class="note"><b>Note: </b>This <see cref="TimeSpan"/> value is not valid for either <see cref="StartTime"/> or <see cref="EndTime"/>.</p>
		/// </remarks>
		public static readonly TimeSpan MaxValue = TimeSpan.FromHours( 24 );

		/// <summary>
		/// The minimum <see cref="TimeSpan"/> value that a <see cref="TimeRange"/> can have.
		/// This value is equal to  <c>TimeSpan.FromHours(0)</c>.
		/// </summary>
		/// <remarks>
		/// <p class="body">Both the <see cref="StartTime"/> and <see cref="EndTime"/> have as their minimum value the <see cref="MinValue"/>.</p>
		/// </remarks>
		public static readonly TimeSpan MinValue = TimeSpan.Zero;

		#endregion Public Constants 

		#region Public Properties

		#region EndTime

		/// <summary>
		/// Gets the time when the range ends.
		/// </summary>
		/// <seealso cref="StartTime"/>
		public TimeSpan EndTime
		{
			get { return this.endTime; }
		}

		#endregion EndTime

		#region StartTime

		/// <summary>
		/// Gets the time when the range begins.
		/// </summary>
		/// <seealso cref="EndTime"/>
		public TimeSpan StartTime
		{
			get { return this.startTime; }
		}

		#endregion StartTime

		#endregion Public Properties

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="TimeRange"/> object.
		/// </summary>
		/// <param name="startTime">Specifies the starting <see cref="TimeSpan"/> of the range.</param>
		/// <param name="endTime">Specifies the ending <see cref="TimeSpan"/> of the range.</param>		
		/// <exception cref="Exception">One or more of the parameters are outside the range defined by a twenty-four hour day.</exception>
		///	<remarks>
		///	<p class="body">If the <i>endTime</i> and <i>startTime</i> parameters are sent with their values reversed the constructor will swap the value placing them in the proper property.</p>
		///	</remarks>
		public TimeRange( TimeSpan startTime, TimeSpan endTime )
		{
			// Both ends are cut down to whole minutes before validation, so seconds never reach
			// the stored values; 09:30:45 becomes 09:30:00.
			startTime = Floor( startTime );
			endTime = Floor( endTime );

			// Zero and 24:00 are both accepted here, so a range may end exactly at midnight of the
			// next day; anything negative or past 24 hours throws.
			if ( startTime < MinValue ||	
				endTime < MinValue ||
				startTime > MaxValue ||
				endTime > MaxValue )
				throw new Exception( "One or more of the specified values was outside the range defined by a twenty-four hour day." );

			// Reversed arguments are swapped rather than rejected, so StartTime is never greater
			// than EndTime after construction.
			if ( endTime < startTime )
			{
				TimeSpan temp = startTime;
				startTime = endTime;
				endTime = temp;
			}

			this.startTime = startTime;
			this.endTime = endTime;
		}

		#endregion Constructor

		#region Deserialization Constructor

		/// <summary>
		/// Initializes a new instance from serialized data.
		/// </summary>
		/// <param name="info">The serialization info instance.</param>
		/// <param name="context">The streaming context.</param>
		protected TimeRange( SerializationInfo info, StreamingContext context )
		{	
			// Entries other than the two times and the tag are ignored.
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{				
					case "StartTime":
						this.startTime = (TimeSpan)entry.Value;
						break;
					case "EndTime":
						this.endTime = (TimeSpan)entry.Value;
						break;
					case SubObjectBase.TagSerializationName:
						break;
				}
			}
		}

		#endregion Deserialization Constructor

		#region Methods

		#region Static Methods

		#region Private Methods

		#region Floor(TimeSpan timeSpan)

		/// <summary>
		/// Drops seconds and smaller parts by flooring the total minutes; for example 90.75 minutes
		/// gives 90 minutes, i.e. 5400 seconds.
		/// </summary>
		internal static TimeSpan Floor( TimeSpan timeSpan )
		{
			return TimeSpan.FromSeconds( Math.Floor( timeSpan.TotalMinutes ) * 60 );
		}

		#endregion Floor(TimeSpan timeSpan)

		#region TimeSpanFromMinutes(int minutes)

		internal static TimeSpan TimeSpanFromMinutes( int minutes )
		{
			// The multiplication is done in int, so minutes above roughly 35.7 million overflow
			// before the conversion to double.
			return TimeSpan.FromSeconds( Math.Floor( (double)( minutes * 60 ) ) );
		}

		#endregion TimeSpanFromMinutes(int minutes)

		#endregion Private Methods

		#region Internal Methods

		#region IsTimeSpanInRange(TimeSpan start, TimeSpan end, TimeSpan rangeStart, TimeSpan rangeEnd)

		internal static bool IsTimeSpanInRange( TimeSpan start, TimeSpan end, TimeSpan rangeStart, TimeSpan rangeEnd )
		{
			// The slot counts as in range when it does not end before the range starts and does
			// not start at or after the range end. The end test is exclusive: a slot starting at
			// 12:00 is outside a range ending at 12:00, yet a slot ending at 09:00 is inside a
			// range starting at 09:00.
			return !( end < rangeStart ) && !(start >= rangeEnd);
		}

		#endregion IsTimeSpanInRange(TimeSpan start, TimeSpan end, TimeSpan rangeStart, TimeSpan rangeEnd)

		#region DoTimeRangesIntersect(TimeRange timeRange1, TimeRange timeRange2)

		/// <summary>
		/// Both ends are inclusive here, so ranges that only touch, such as 09:00-10:00 and
		/// 10:00-11:00, count as intersecting and will merge.
		/// </summary>
		internal static bool DoTimeRangesIntersect( TimeRange timeRange1, TimeRange timeRange2 )
		{
			TimeSpan start1 = timeRange1.StartTime;
			TimeSpan end1 = timeRange1.EndTime;
			TimeSpan start2 = timeRange2.StartTime;
			TimeSpan end2 = timeRange2.EndTime;

			return !( end1 < start2 ) && !(start1 > end2);
		}

		#endregion DoTimeRangesIntersect(TimeRange timeRange1, TimeRange timeRange2)

		#region Merge(TimeRange existingTimeRange, TimeRange newTimeRange)

		/// <summary>
		/// Widens the existing range in place to cover both ranges and returns true; returns false
		/// and leaves it unchanged when they do not intersect. The new range itself is never
		/// altered.
		/// </summary>
		internal static bool Merge( TimeRange existingTimeRange, TimeRange newTimeRange )
		{
			if ( !TimeRange.DoTimeRangesIntersect( existingTimeRange, newTimeRange ) )
				return false;

			if ( newTimeRange.startTime < existingTimeRange.startTime )
				existingTimeRange.startTime = newTimeRange.startTime;

			if ( newTimeRange.endTime > existingTimeRange.endTime )
				existingTimeRange.endTime = newTimeRange.endTime;

			return true;
		}

		#endregion Merge(TimeRange existingTimeRange, TimeRange newTimeRange)

		#endregion Internal Methods

		#endregion Static Methods

		#region Public Methods

		#region ToString
		/// <summary>
		/// Returns a <see cref="String"/> representing the <see cref="TimeRange"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> representing this <see cref="TimeRange"/>
		/// </returns>
		public override string ToString()
		{
			return this.ToString( false );
		}

		/// <summary>
		/// Returns a <see cref="String"/> representing a formatted rendering of this instance.
		/// </summary>
		/// <param name="adjustEndTime">Sets whether the EndTime of this instance is adjusted before being output.</param>
		/// <returns>
		/// A <see cref="String"/> representing a text rendering of this instance.
		/// </returns>
		public string ToString( bool adjustEndTime )
		{
			// With the flag set, one minute is added to the end so an inclusive end minute shows
			// as the next boundary, e.g. 09:59 shows as 10:00.
			TimeSpan range2end = endTime;
			if ( adjustEndTime )
				range2end = range2end.Add( TimeSpan.FromMinutes( 1 ) );

			DateTime sTime =  DateTime.Today.Add( this.startTime );
			DateTime eTime = DateTime.Today.Add(range2end);

			// The culture's long time pattern with the seconds part removed, so times are shown in
			// hours and minutes only.
			string rangeString = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Replace( ":s", string.Empty ).Replace( "s", string.Empty ); ;

			return string.Format( "{0} - {1}", sTime.ToString( rangeString ), eTime.ToString( rangeString ) );
		}
		#endregion ToString

		#region IsInRange(TimeSlot timeSlot)

		/// <summary>
		/// Returns a bool value indicating whether the TimeSlot is inside the <see cref="TimeRange"/>.
		/// </summary>
		/// <param name="timeSlot">TimeSlot that would need to be compared.</param>
		/// <returns>
		/// A <see cref="Boolean"/> indicating whether the TimeSlot is inside the <see cref="TimeRange"/>.
		/// </returns>		
		public bool IsInRange( TimeSlot timeSlot )
		{
			// A null slot throws instead of being treated as out of range.
			if ( timeSlot == null )
				throw new ArgumentNullException( "timeSlot" );

			// Only the time of day is used, so the slot's date plays no part in the test.
			return this.IsInRange( timeSlot.StartTime.TimeOfDay, timeSlot.EndTime.TimeOfDay );
		}

		#endregion IsInRange(TimeSlot timeSlot)

		#region IsInRange(TimeSpan start, TimeSpan end)

		internal bool IsInRange( TimeSpan start, TimeSpan end )
		{
			return TimeRange.IsTimeSpanInRange( start, end, this.startTime, this.endTime );
		}

		#endregion IsInRange(TimeSpan start, TimeSpan end)

		#region IsSameAs(TimeRange value)

		/// <summary>
		/// Returns a bool value indicating whether the new value is same as the <see cref="TimeRange"/>.
		/// </summary>
		/// <param name="value">TimeRange that would need to be compared.</param>
		/// <returns>
		/// A <see cref="Boolean"/> indicating whether the new value is same as the <see cref="TimeRange"/>.
		/// </returns>		
		public bool IsSameAs( TimeRange value ) 
		{
			// A null value is never the same; otherwise both ends must match exactly.
			return ( value != null ) && ( value.StartTime == this.StartTime ) && ( value.EndTime == this.EndTime );
		}

		#endregion IsSameAs(TimeRange value)

		#region FromTimeSlot(TimeSlot timeSlot, bool adjustEndTime)

		/// <summary>
		/// Creates a new instance from a timeslot.
		/// </summary>
		/// <param name="timeSlot">The timeslot to use.</param>
		/// <param name="adjustEndTime">True to add 1 minute to the timeslot's end time.</param>
		/// <returns>A new time range instance.</returns>
		public static TimeRange FromTimeSlot( TimeSlot timeSlot, bool adjustEndTime )
		{
			// The added minute can push the end past 24 hours for a slot ending at 23:59 or later,
			// and the constructor then throws.
			return new TimeRange( 
				timeSlot.StartTime.TimeOfDay, 
				adjustEndTime 
					? timeSlot.EndTime.TimeOfDay.Add( TimeSpan.FromMinutes( 1 ) )
					: timeSlot.EndTime.TimeOfDay );
		}

		#endregion FromTimeSlot(TimeSlot timeSlot, bool adjustEndTime)

		#endregion Public Methods

		#endregion Methods

		#region ISerializable/IXmlSerializable Implementations

		#region GetObjectData

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}		

		#endregion GetObjectData

		#endregion ISerializable/IXmlSerializable Implementations

		#region ICloneable Implementation

		#region Clone

		/// <summary>
		/// Creates a new instance of the <see cref="TimeRange"/> that has identical values to the current instance.
		/// </summary>
		/// <returns>A new<see cref="TimeRange"/> instance.</returns>
		public TimeRange Clone()
		{
			return new TimeRange( this.startTime, this.endTime );
		}

		#endregion Clone 

		#region ICloneable.Clone

		object ICloneable.Clone()
		{
			return this.Clone();
		} 

		#endregion ICloneable.Clone

		#endregion ICloneable Implementation

		#region IComparable<TimeRange> Implementation

		#region CompareTo

		int IComparable<TimeRange>.CompareTo( TimeRange other )
		{
			// Orders by start time only; ranges with the same start compare as equal, and null
			// compares as equal to anything.
			return (other == null) ? 0 : this.StartTime.CompareTo( other.StartTime );
		}

		#endregion CompareTo 

		#endregion IComparable<TimeRange> Implementation
	}
}
