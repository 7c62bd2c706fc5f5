using System;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{
    /// <summary>
    /// A collection of <see cref="VisibleMonth"/> objects.
    /// </summary>
    /// <seealso cref="SyreTrathViewMultiBase.VisibleMonths"/>
    public class VisibleMonths : SubObjectsCollectionBase
	{
        /// <summary>
        /// Set once in the constructor and never null; every grid calculation reads its dimensions
        /// from this control.
        /// </summary>
        private readonly SyreTrathViewMultiBase owningControl;

        /// <summary>
        /// Initializes a new instance of <see cref="VisibleMonths"/>
        /// </summary>
        /// <param name="owningControl">Control with which this <b>VisibleMonths</b> are associated. 
        /// Cannot be null.</param>
        internal VisibleMonths( SyreTrathViewMultiBase owningControl )
        {
            if ( owningControl == null )
                throw new ArgumentNullException( );

            this.owningControl = owningControl;
        }

        #region Overrides

        #region IsReadOnly

        /// <summary>
        /// Always returns <b>false</b>.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion // IsReadOnly

        #region InitialCapacity

        /// <summary>
        /// Initial capacity of the internal arraylist.
        /// </summary>
        protected override int InitialCapacity
        {
            get
            {
                return 4;
            }
        }

        #endregion // InitialCapacity

        #region All

        /// <summary>
        /// Returns array of Month objects from this VisibleMonths collection.
        /// </summary>
        public override object[] All
        {
            get
            {
                return base.All;
            }
            set
            {
                throw new NotSupportedException( );
            }
        }

        #endregion // All

        #endregion // Overrides

        #region Properties

        /// <summary>
        /// Returns VisibleMonth at the specified index
        /// </summary>
        public VisibleMonth this[int index]
        {
            get
            {
                if ( index < 0 || index >= this.Count )
                    throw new ArgumentOutOfRangeException( );

                return (VisibleMonth)this.GetItem( index );
            }
        }

        /// <summary>
        /// Returns VisibleMonth at the specified row and column
        /// </summary>
        public VisibleMonth this[int row, int col]
        {
            get
            {
                // The orientation test below decides how row and column map to a flat index.
                if ( row * col >= this.Count || row * col < 0 )
                    throw new ArgumentOutOfRangeException( );

                var dimensions = owningControl.MonthDimensionsResolved;

            	// Orientation 0 is row-major: index = row * width + col. Any other orientation is
            	// column-major: index = col * height + row. In a 3x2 grid, row 1 col 0 gives index
            	// 3 row-major but index 1 column-major.
            	return ( int )owningControl.MonthOrientation == 0
            		? this[row * dimensions.Width + col]
            		: this[col * dimensions.Height + row];
            }
        }

        #endregion // Properties

		#region Private/Internal Methods

		internal void Reset( )
		{
			Size gridSize = this.owningControl.MonthDimensionsResolved;
			// A zero-width or zero-height grid empties the collection. Listeners are still
			// notified of the change.
			if ( gridSize.Width == 0 || gridSize.Height == 0 )
			{
				this.InternalClear( );
				this.owningControl.FireOnVisibleMonthsChanged( );
				return;
			}

			int	totalMonths = gridSize.Width * gridSize.Height;
			DateTime cur = new DateTime( this.owningControl.FirstMonth.Year.YearNumber, this.owningControl.FirstMonth.MonthNumber, 1 );
			// AddMonths is called only as a probe here; its result is discarded. If the last month
			// of the grid would pass DateTime.MaxValue, the start is moved back so that exactly
			// totalMonths months end at the month of MaxValue.
			try
			{
				cur.AddMonths( totalMonths ); 
			}
			catch ( ArgumentException )
			{
				DateTime maxDate = DateTime.MaxValue;
				cur = maxDate.AddMonths( -( totalMonths - 1 ) );
				// Sets the day to 1, so the shifted start is the first of its month like the
				// normal path.
				cur = cur.Subtract( TimeSpan.FromDays( cur.Day - 1 ) );
			}

			for ( int i = 0; i < totalMonths; i++ )  
			{
				Month	month	= this.owningControl.CalendarInfo.GetMonth( cur.Month, cur.Year );

				// Existing VisibleMonth objects are reset in place and reused; only missing
				// positions get new objects.
				if ( i < this.Count )
					this[i].Reset( month, i );
				else
					this.InternalInsert( i, new VisibleMonth( month, i, this.owningControl ) );				
				// The increment is skipped after the final month so the loop never steps past the
				// last month, which matters when that month is the one containing MaxValue.
				if ( i < totalMonths - 1 )
					cur = cur.AddMonths( 1 );
			}

			// Surplus items are disposed and removed from the end backwards, so the remaining
			// indices stay valid during removal.
			for ( int i = this.Count - 1; i >= totalMonths; i-- )
			{
				this[i].Dispose();
				this.InternalRemove( i );
			}

			// Listeners are notified once, after the whole grid has been rebuilt.
			this.owningControl.FireOnVisibleMonthsChanged( );
		}

		#endregion // Private/Internal Methods

		#region CopyTo

		/// <summary>
		/// Copies the elements of this collection to an array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The zero-based relative index in the source where copying begins.</param>
		public void CopyTo( VisibleMonth[] array, int index )
		{
			// Typed overload so callers can copy straight into a VisibleMonth array.
			base.CopyTo( array, index );
		}

		#endregion // CopyTo
	}

}
