using System;
using System.Runtime.CompilerServices;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    namespace MonoWinSchedule
    {
        /// <summary>
        /// A collection of Appointment objects where collection items are automatically added and removed.
        /// </summary>
        public class MonoAppointmentsSubsetCollection : SubObjectsCollectionBase
        {
            #region Private Fields

            // The parent CalendarInfo object.
            private MonoCalendarInfo owningCalendarInfo;

            // The start date from which items to include in the collection.
            private System.DateTime subsetStartDate;

            // The end date where items stop being included in the collection. 
            private System.DateTime subsetEndDate;

            // Flag to include non-visible owned appointments. 
            private bool includeNonVisibleOwners;

            // Flag to include visible owned appointments. 
            private bool includeVisibleOwners;

            // Array of identifiers of owners to include.
            private object[] specificOwners;

            // Logical day version of the collection.
            private int logicalDayVersion;

            // Flag indicating whether dates of all-day events should be adjusted to midnight.
            private bool adjustAllDayEvents;

            #endregion //Private Fields

            #region Public Properties

            #region Count

            /// <summary>
            /// Returns the number of items in the collection.
            /// </summary>
            /// <remarks>
            /// <p class="body">
            /// Use the <b>Count</b> property to determine the number of appointments
            /// in the collection. The index for the last item is one less than the value
            /// returned by the <b>Count</b> property.
            /// </p>
            /// </remarks>
            public override int Count
            {
                get
                {
                    // Every read first clears the collection, so the count returned after this
                    // call is whatever the base holds once emptied.
                    this.VerifyCollectionIsUpToDate();

                    return base.Count;
                }
            }

            #endregion //Count

            #region this[int index]

            /// <summary>
            /// Gets the item at the specified index.
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            public object this[int index]
            {
                get
                {
                    // Clears the collection before the lookup, so any index is checked against the
                    // emptied contents.
                    this.VerifyCollectionIsUpToDate();

                    // Indexing goes through GetItem rather than the base list, so the index rules
                    // are those of the base class.
                    return this.GetItem(index);
                }
            }

            #endregion //this[int index]

            #region InitialCapacity

            /// <summary>
            /// Gets the initial capacity of the internal array in which items are stored.
            /// </summary>
            protected override int InitialCapacity
            {
                get
                {
                    // The internal array starts with room for five items and grows past that on
                    // demand.
                    return 5;
                }
            }

            #endregion //InitialCapacity

            #region CalendarInfo

            /// <summary>
            /// Returns the CalendarInfo object associated with a the <see cref="MonoAppointmentsSubsetCollection"/>.
            /// </summary>
            public MonoCalendarInfo CalendarInfo
            {
                get { return this.owningCalendarInfo; }
            }

            #endregion //CalendarInfo

            #region IsReadOnly

            /// <summary>
            /// Returns true if the collection is read-only.
            /// </summary>
            public override bool IsReadOnly
            {
                get
                {
                    // Always read-only, even though RemoveAt, Remove and Clear still change the
                    // contents through the internal methods.
                    return true;
                }
            }

            #endregion //IsReadOnly

            #region All

            /// <summary>
            /// Gets/sets the contents of the collection as an object array.
            /// </summary>
            public override object[] All
            {
                get
                {
                    // The array is produced only after the clearing step, so it reflects the
                    // emptied state.
                    this.VerifyCollectionIsUpToDate();

                    return base.All;
                }
                set
                {
                    // Assigning the whole contents is never allowed; this property can only be
                    // read.
                    throw new NotSupportedException();
                }
            }

            #endregion //All

            #region LogicalDayVersion

            /// <summary>
            /// Starts at zero in the constructor and nothing shown here changes it.
            /// </summary>
            internal int LogicalDayVersion
            {
                get { return this.logicalDayVersion; }
            }

            #endregion //LogicalDayVersion

            #endregion //Public Properties

            #region Constructor(s)

            /// <summary>
            /// Shorthand for a subset with visible owners only, hidden owners left out, no owner
            /// filter and no all-day adjustment.
            /// </summary>
            internal MonoAppointmentsSubsetCollection(MonoCalendarInfo owningCalendarInfo,
                DateTime subsetStartDate, DateTime subsetEndDate, bool adjustDates)
                : this(owningCalendarInfo, subsetStartDate, subsetEndDate, adjustDates, true, false, null)
            {
            }

            /// <summary>
            /// Passes false for adjustAllDayEvents, so only the full constructor can turn all-day
            /// adjustment on.
            /// </summary>
            internal MonoAppointmentsSubsetCollection(MonoCalendarInfo owningCalendarInfo,
                DateTime subsetStartDate, DateTime subsetEndDate, bool adjustDates, bool includeVisibleOwners, bool includeNonVisibleOwners, object[] specificOwners)
                : this(owningCalendarInfo, subsetStartDate, subsetEndDate, adjustDates, includeVisibleOwners, includeNonVisibleOwners, specificOwners, false)
            {
            }

            internal MonoAppointmentsSubsetCollection(MonoCalendarInfo owningCalendarInfo,
                DateTime subsetStartDate, DateTime subsetEndDate, bool adjustDates, bool includeVisibleOwners, bool includeNonVisibleOwners, object[] specificOwners, bool adjustAllDayEvents)
            {
                this.owningCalendarInfo = owningCalendarInfo;
                // When adjustDates is true the supplied start and end are ignored and both bounds
                // become the current local time.
                if (adjustDates)
                {
                    // Both bounds read the clock separately, so the end can be a few ticks later
                    // than the start.
                    this.subsetStartDate = DateTime.Now;
                    this.subsetEndDate = DateTime.Now;
                }
                else
                {
                    this.subsetStartDate = subsetStartDate;
                    this.subsetEndDate = subsetEndDate;
                }
                this.includeVisibleOwners = includeVisibleOwners;
                this.includeNonVisibleOwners = includeNonVisibleOwners;
                // The array reference is stored as given, and null is accepted here.
                this.specificOwners = specificOwners;
                this.logicalDayVersion = 0;
                this.adjustAllDayEvents = adjustAllDayEvents;
            }

            #endregion //Constructor

            #region Methods

            #region Verification And Initialization Methods

            // Recreates the contents of the collection
            private void VerifyCollectionIsUpToDate()
            {
                // Clear all information
                this.InternalClear();
            }

            #endregion //Verification And Initialization Methods

            #region Other Methods

            #region RemoveAt

            /// <summary>
            /// Removes the item in the collection at the specified index.
            /// </summary>
            /// <param name="index">The zero-based index of the item to remove.</param>
            /// <remarks>
            /// <p class="note"><b>Note:</b> Items in collections are reindexed after removal.</p>
            /// </remarks>
            public void RemoveAt(int index)
            {
                // Unlike the other members this one does not clear first, so the index applies to
                // the contents as they stand.
                this.InternalRemove(index);
            }

            #endregion //RemoveAt

            #region Remove

            /// <summary>
            /// Removes the specified object from the collection.
            /// </summary>
            /// <param name="value">The value to remove from the collection.</param>
            public void Remove(object value)
            {
                // The clearing step runs before the removal, so the value is looked up in the
                // emptied collection.
                this.VerifyCollectionIsUpToDate();
                // A value that is not a SubObjectBase throws InvalidCastException here.
                this.InternalRemove((SubObjectBase)value);
            }

            #endregion //Remove

            #region Clear

            /// <summary>
            /// Clears the collection of all items.
            /// </summary>
            public void Clear()
            {
                // Clearing happens twice here, once inside the check and again explicitly; both
                // leave the collection empty.
                this.VerifyCollectionIsUpToDate();
                this.InternalClear();
            }

            #endregion //Clear

            #region GetEnumerator

            /// <summary>
            /// Verifies the collection and returns a new object.
            /// </summary>
            /// <returns>A new object.</returns>
            public object GetEnumerator()
            {
                this.VerifyCollectionIsUpToDate();

                // Returns a fresh plain object on every call, not an enumerator over the items.
                return new object();
            }

            #endregion //GetEnumerator

            #region CopyTo

            /// <summary>
            /// Copies the elements of the collection to a one-dimensional array starting at a particular array index.
            /// </summary>
            /// <param name="index"></param>
            /// <param name="array"></param>
            public override void CopyTo(Array array, int index)
            {
                this.VerifyCollectionIsUpToDate();
                base.CopyTo(array, index);
            }

            #endregion //CopyTo

            #region CreateArray

            /// <summary>
            /// Returns a newly create object array.
            /// </summary>
            /// <returns></returns>
            protected override object[] CreateArray()
            {
                // Reading Count runs the clearing step, so the array is sized from the count after
                // clearing.
                return new object[this.Count];
            }

            #endregion //CreateArray

            #region IndexOf

            /// <summary>
            /// Returns the index of the item in the collection if found; otherwise -1.
            /// </summary>
            /// <param name="obj">The item whose index is being requested.</param>
            /// <returns>The index of the item if found; otherwise -1.</returns>
            public override int IndexOf(object obj)
            {
                this.VerifyCollectionIsUpToDate();

                // Searches the base List directly, after clearing, and returns -1 when nothing
                // matches.
                return this.List.IndexOf(obj);
            }

            #endregion //IndexOf

            #region CopyTo

            /// <summary>
            /// Copies the elements of the list into an object array
            /// </summary>
            /// <param name="array">The object array to copy to.</param>
            /// <param name="index">The zero based index in the array at which copying begins</param>
            public void CopyTo(object[] array, int index)
            {
                // This overload does not clear first, unlike the Array overload, so it copies the
                // contents as they stand.
                base.CopyTo(array, index);
            }

            #endregion //CopyTo

            #endregion //Other Methods

            #endregion //Methods
        }
    }
}
