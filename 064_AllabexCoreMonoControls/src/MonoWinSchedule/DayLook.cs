using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Allabex.Core.MonoControls.Shared;
using System.Globalization;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region DayLook

	/// <summary>
	/// Defines formatting parameters for a specific day of the month.
	/// </summary>
	/// <seealso cref="DaysOfMonthLookCollection"/><seealso cref="DaysOfYearLookCollection"/>
	[Serializable()]
	[TypeConverter(typeof(DayLook.DayLookTypeConverter))]
	public class DayLook : SubObjectBase
	{
		#region Private Members

		/// <summary>
		/// Stays null when built through the public constructor until InitCalendarLook is called.
		/// </summary>
		private MonoCalendarLook m_owningCalendarLook = null;

		private MonoAppearanceHolder m_appearance = null;
		private MonoAppearanceHolder m_headerAppearance = null;
		private readonly int dayNumber = 0;

		#endregion //Private Members

		#region Constructors

	    /// <summary>
	    /// Public constructor with a single int argument; DayLookTypeConverter finds it by that
	    /// signature to emit designer code, so changing its parameters breaks that lookup.
	    /// </summary>
	    public DayLook(int dayNumber)
	    {
	        this.dayNumber = dayNumber;
	    }

	    internal DayLook(MonoCalendarLook owningCalendarLook, int dayNumber)
		{
			this.dayNumber = dayNumber;
			m_owningCalendarLook = owningCalendarLook;
		}

		#endregion Constructors

		#region Public Properties

		#region CalendarLook

		/// <summary>
		/// Locates the MonoCalendarLook object that owns this day's formatting attributes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoCalendarLook CalendarLook
		{
			get
			{
				return this.m_owningCalendarLook;
			}
		}

		#endregion // CalendarLook
		#region DayAppearance

		/// <summary>
		/// Returns or sets appearance properties for day of the month and day number.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				// The holder is created lazily, and the change handler is attached once at
				// creation so sub-object changes reach OnSubObjectPropChanged.
				if ( this.m_appearance == null )
				{
					this.m_appearance = new MonoAppearanceHolder();
					this.m_appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				// The appearance collection is attached again on every read, so a look that gained
				// an owner later still resolves through the owner's appearances.
				if ( this.CalendarLook != null )
					this.m_appearance.Collection = this.CalendarLook.Appearances;

				return this.m_appearance.Appearance;
			}
			set
			{
				// Assigning the same appearance again is ignored only when the holder already has
				// one; otherwise the value is stored and a change is raised.
				if ( this.m_appearance == null
					|| false == this.m_appearance.HasAppearance
					|| value != this.m_appearance.Appearance)
				{
					if ( this.m_appearance == null )
					{
						this.m_appearance = new MonoAppearanceHolder();
						this.m_appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					if ( this.CalendarLook != null )
						this.m_appearance.Collection = this.CalendarLook.Appearances;

					m_appearance.Appearance = value;
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Returns or sets appearance properties for the header of the day.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase HeaderAppearance
		{
			get
			{
				if ( this.m_headerAppearance == null )
				{
					this.m_headerAppearance = new MonoAppearanceHolder();
					this.m_headerAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				if ( this.CalendarLook != null )
					this.m_headerAppearance.Collection = this.CalendarLook.Appearances;

				return this.m_headerAppearance.Appearance;
			}
			set
			{
				if ( this.m_headerAppearance == null
					|| false == this.m_headerAppearance.HasAppearance
					|| value != this.m_headerAppearance.Appearance )
				{
					if ( this.m_headerAppearance == null )
					{
						this.m_headerAppearance = new MonoAppearanceHolder();
						this.m_headerAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					if ( this.CalendarLook != null )
						this.m_headerAppearance.Collection = this.CalendarLook.Appearances;

					m_headerAppearance.Appearance = value;
					this.NotifyPropChange( PropertyIds.HeaderAppearance );
				}
			}
		}

		/// <summary>
		/// Indicates if the DayLook has an Appearance
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{ 
			get
			{
				// Reading Appearance creates the holder, so HasAppearance is checked without
				// creating it.
				return this.m_appearance != null && m_appearance.HasAppearance;
			}
		}

		/// <summary>
		/// Indicates if the DayLook has a header Appearance
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeaderAppearance
		{
			get
			{
				return this.m_headerAppearance != null && this.m_headerAppearance.HasAppearance;
			}
		}

		#endregion // DayAppearance
		#region DayNumber

		/// <summary>
		/// Indentifies the number of the day in the calendar being formatted.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DayNumber
		{
			get
			{
				return this.dayNumber;
			}
		}

		#endregion // DayNumber

		#endregion // Public Properties

		#region Internal Methods

		internal void InitCalendarLook( MonoCalendarLook owningCalendarLook )
		{
			this.m_owningCalendarLook = owningCalendarLook;

			// A null owner is stored but leaves existing holders attached to their previous
			// collection.
			if ( this.m_owningCalendarLook != null )
			{
				if ( this.m_appearance != null )
				{
					this.m_appearance.Collection = this.CalendarLook.Appearances;
				}
				if ( this.m_headerAppearance != null )
				{
					this.m_headerAppearance.Collection = this.CalendarLook.Appearances;
				}
			}
		}

		#endregion Internal Methods

		#region Persistence

		/// <summary>
		/// Resets property values to Empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance( )
		{
			// Nothing happens, and no change is raised, when no appearance was ever set.
			if ( this.HasAppearance )
			{
				this.m_appearance.Reset( );
				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}

		/// <summary>
		/// Resets property values to Empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHeaderAppearance( )
		{
			if ( this.HasHeaderAppearance )
			{
				this.m_headerAppearance.Reset( );
				this.NotifyPropChange( PropertyIds.HeaderAppearance );
			}
		}

		/// <summary>
		/// Resets property values to Empty.
		/// </summary>
		public void Reset( )
		{
			// Resets the tag and both appearances; each appearance notifies only if it had a
			// value.
			this.ResetTag();
			this.ResetAppearance( );
			this.ResetHeaderAppearance( );
		}

		#endregion Persistence

		#region Base Class Overrides

		#region OnSubObjectPropChanged

		/// <summary>
		/// Invoked when a property of a sub-object has changed.  
		/// </summary>
		/// <param name="propChange">Information concerning the change.</param>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			// Only changes whose source is the holder's root appearance are forwarded, each under
			// the property id for its own holder.
			if ( this.HasAppearance
				&& propChange.Source == this.m_appearance.RootAppearance )
				this.NotifyPropChange( PropertyIds.Appearance, propChange );

			if ( this.HasHeaderAppearance
				&& propChange.Source == this.m_headerAppearance.RootAppearance )
				this.NotifyPropChange( PropertyIds.HeaderAppearance, propChange );
		}

		#endregion // OnSubObjectPropChanged	

		#endregion Base Class Overrides

		#region Base Class Overrides

		#region ToString

		/// <summary>
		/// Returns a descriptive string for this sub object.
		/// </summary>
		public override string ToString()
		{
			// The day number is padded to three characters. For example, day 7 gives "DayLook[
			// 7]" and day 366 gives "DayLook[366]".
			return "DayLook[" + this.dayNumber.ToString().PadLeft( 3 ) + "]";
		}

		#endregion // ToString

		#endregion // Base Class Overrides

		#region Nested Types

		#region DayLookTypeConverter Class

		/// <summary>
		/// Class that handles conversion of the DayLook type for the property grid.  Returns proper constructor information for serialization.
		/// </summary>
		public sealed class DayLookTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Overridden to handle the conversion of constructors for deserialization.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
			{
				if  (destinationType == typeof(InstanceDescriptor))
				{
					return true;
				}
				return base.CanConvertTo( context, destinationType );
			}

			/// <summary>
			/// Overridden to handle the conversion of constructors for deserialization.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture"></param>
			/// <param name="value"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
			{
				// A null destination type throws before any conversion is tried.
				if ( destinationType == null ) 
				{
					throw new ArgumentNullException();
				}

				// If we're dealing with an InstanceDescriptor then we need to serialize into a constructor
				// based upon our parameters.
				if ( destinationType == typeof( InstanceDescriptor ) && value is DayLook )
				{
					DayLook dayLook = (DayLook) value;

					// The constructor is looked up by its single int parameter; if none is found,
					// the base converter handles the value.
					ConstructorInfo constructorInfo = typeof( DayLook ).GetConstructor( new Type[] { typeof( int ) } );
					if ( null != constructorInfo )
					{
						// Only DayNumber is passed to the constructor; appearances are not part of
						// the descriptor, and false marks it as incomplete.
						return new InstanceDescriptor( constructorInfo, new object[] { dayLook.DayNumber }, false );
					}
				}

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}

		#endregion //DayLookTypeConverter Class

		#endregion // Nested Types

	}
	#endregion // DayLook
}
