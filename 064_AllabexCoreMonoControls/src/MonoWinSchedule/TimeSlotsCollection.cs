using System;
using System.Collections;
#if !MONO_STUB_CODE
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Schema;
using System.Xml.Serialization;
using Allabex.Core.MonoControls;
#endif


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    /// <summary>
    /// Represents a collection of <see cref="TimeSlot"/> objects. 
    /// </summary>
    [Serializable()]
	public class TimeSlotsCollection : Allabex.Core.MonoControls.Shared.SubObjectsCollectionBase, ISerializable
    {
        #region Private Members

        private object dayView;
         
        #endregion

        #region Constructor

        internal TimeSlotsCollection(object dayView, TimeSlotInterval timeSlotInterval, bool additionalTimeZone) 
        {
            this.ConstructionHelper(dayView, timeSlotInterval, additionalTimeZone);
        }

        internal TimeSlotsCollection(object dayView, TimeSlotInterval timeSlotInterval) 
        {
            this.ConstructionHelper(dayView, timeSlotInterval, false);
        }
        #endregion //Constructor	
 
        #region ISerializable Implementation
        /// <summary>
        /// Constructor used by the serialization engine during deserialization process.
        /// </summary>
        protected TimeSlotsCollection(SerializationInfo info, StreamingContext context) 
        { 
        }

        internal void ConstructionHelper(object dayView, TimeSlotInterval timeSlotInterval, bool additionalTimeZone) {
        }	

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
        }
         #endregion //ISerializable Implementation

        #region Public Methods

        /// <summary>
        /// Returns an implementation of the <see cref="IEnumerator"/> that could be 
        /// used to enumerate over all <see cref="TimeSlot"/>s contained in the <see cref="TimeSlotsCollection"/>.
        /// </summary>
        /// <returns>An implementation of the <see cref="IEnumerator"/> interface.</returns>
        public TimeSlotEnumerator GetEnumerator()
        {
            return new TimeSlotEnumerator(this);
        }
        
        /// <summary>
        /// Copies the elements of the <see cref="TimeSlotsCollection"/> to a one-dimensional 
        /// <see cref="Array"/>, starting at the particular index of the array. 
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination 
        /// of the elements copied from the collection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(TimeSlot[] array, int index)
        {
            base.CopyTo(array, index);
        }

        #endregion Public Methods

        #region Non-Public Methods

        internal void InitControl(object dayView) {
            this.dayView = dayView;

            foreach(TimeSlot ts in this) {
                ts.InitControl(dayView);
                ts.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }
        }

        internal TimeSlot Add(DateTime startDateTime, DateTime endDateTime, int index) {
            TimeSlot ts = new TimeSlot(this.dayView, startDateTime, endDateTime, index);
            this.AddTimeSlotHelper( ts );
            return ts;
        }

        internal int AddTimeSlotHelper(TimeSlot timeSlot) {
            timeSlot.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            int ret = this.InternalAdd(timeSlot);
            timeSlot.ParentCollection = this;
            return ret;
        }

        internal void Clear() {
            int count = this.Count;
            for (int i = 0; i < count; i++)
                this[i].SubObjectPropChanged -= this.SubObjectPropChangeHandler;

            this.InternalClear();
        }

		/// <summary>
		/// Gets the index of the TimeSlotin the collection which represents the specified time.
		/// Returns 0 if no TimeSlot containing the specified time is found.
		/// </summary>
		/// <param name="time">Date representing the time to search for</param>
		/// <returns>The index of the timeslot if a match is found; 0 otherwise.</returns>
		internal int GetTimeSlotFromTime( DateTime time ) {
			for ( int i = 0; i < this.Count; i++ ) {
				if ( this[i].ContainsTime( time.Hour, time.Minute ) )
					return i;
			}

			return 0;
		}

        #endregion //Non-Public Methods	

        #region Overrides

        /// <summary>
        /// Gets a <see cref="TimeSlot"/> from the collection at the specified index. 
        /// <see cref="IndexOutOfRangeException"/> is thrown if no <see cref="TimeSlot"/> exists at the specified index.
        /// </summary>
        public TimeSlot this[int index] {
            get {  return (TimeSlot)this.GetItem(index);  }
        }

        /// <summary>
        /// Gets the definition of the initial capacity of an array. 
        /// </summary>
        protected override int InitialCapacity { 
            get { return this.initialCapacity; }
        }
		int initialCapacity = 48; // Half of the time is spent in the night, so make only 24hrs*2=48 tsots by default.
                              
        #endregion //Overrides.
      
        #region Properties
		
		#region Public Properties

		#region Control
		
		/// <summary>
		/// Returns the owning instance of the day view.
		/// </summary>
        public object Control {
			get { return this.dayView; }
		}

		#endregion //Control

		#region TimeSlotInterval

		/// <summary>
		/// Returns the <see cref="TimeSlotInterval"/> currently used by the day view.
		/// </summary>
        public TimeSlotInterval TimeSlotInterval {
			get { return TimeSlotInterval.FiveMinutes; }
		}
        
		#endregion //TimeSlotInterval
		
		#endregion //Public Properties

		#region Internal Properties

        /// <summary>
        /// Gets a value indicating whether the <see cref="TimeSlotsCollection"/> is read-only.
        /// </summary>
        public override bool IsReadOnly {
            get {  return true;  }
		}

		#region DayView

		/// <summary>
		/// Returns the owning instance of the day view.
		/// </summary>
		public object DayView {
			get { return this.dayView; }
		}

		#endregion //DayView

        #region IsInAdditionalTimeZone
        internal bool IsInAdditionalTimeZone {
			get { return false; }
		}
        #endregion //IsInAdditionalTimeZone

		#endregion //Internal Properties
      
        #endregion //Properties
    }    
}
