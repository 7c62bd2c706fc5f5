using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.Serialization;
using Allabex.Core.MonoControls.Shared;
using System.Globalization;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	#region DayOfWeekLook

	/// <summary>
	/// Defines parameters that control the appearance of days that represent a particular 
	/// day of the week in the Daily Calendar View.
	/// </summary>
	/// <remarks>
	/// <p class="body">Depending on the properties that are set, the day of week 
	/// formatting can be applied to the header row as well as each cell of the calendar.</p>
	/// </remarks>
	[Serializable()]
	[TypeConverter(typeof(DayOfWeekLook.DayOfWeekLookTypeConverter))]
	public class DayOfWeekLook : SubObjectBase
	{
		#region Private Members

		/// <summary>
		/// Readonly and set only by the internal constructor, so a look built from a DayOfWeek
		/// never has an owner.
		/// </summary>
		private readonly MonoCalendarLook m_owningCalendarLook ;
		private readonly DayOfWeekEnum m_dayOfWeek = DayOfWeekEnum.Sunday;

		private MonoAppearanceHolder m_appearance = null;
		private MonoAppearanceHolder m_headerAppearance = null;

		#endregion Private Members

		#region Constructors

	    /// <summary>
	    /// The cast assumes DayOfWeekEnum uses the same numbers as System.DayOfWeek (Sunday 0 to
	    /// Saturday 6); the converter and ToString cast back the same way.
	    /// </summary>
	    public DayOfWeekLook(DayOfWeek dayOfWeek)
	    {
	        m_dayOfWeek = (DayOfWeekEnum) dayOfWeek;
	    }

	    internal DayOfWeekLook(MonoCalendarLook owningCalendarLook, DayOfWeekEnum dayOfWeek )
		{
			m_dayOfWeek = dayOfWeek;
			m_owningCalendarLook = owningCalendarLook;

		}
		
		#endregion Constructors

		#region Public Properties (Non-Static)

		#region CalendarLook

		/// <summary>
		/// Locates the MonoCalendarLook object that owns this DayOfWeekLook.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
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
		/// Returns a reference to an MonoAppearance object that contains attributes such as 
		/// font, color and alignment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				if ( this.m_appearance == null )
				{
					this.m_appearance = new MonoAppearanceHolder();
					this.m_appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				if ( this.CalendarLook != null )
					this.m_appearance.Collection = this.CalendarLook.Appearances;

				return this.m_appearance.Appearance;
			}
			set
			{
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
		/// Indicates if the DayOfWeekLook has an Appearance
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{ 
			get
			{
				return this.m_appearance != null && m_appearance.HasAppearance;
			}
		}

		#endregion // DayAppearance
		#region HeaderAppearance

		/// <summary>
		/// Returns a reference to an MonoAppearance object the contains attributes such as 
		/// font, color and alignment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase HeaderAppearance
		{
			get
			{
				if ( this.m_headerAppearance == null )
				{
					this.m_headerAppearance = new MonoAppearanceHolder();
					// As with the other lazy creations, the handler is attached to the holder.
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
						// When the holder is created here, the handler goes on the holder itself,
						// as it does for Appearance.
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
		/// Indicates if the DayOfWeekLook has a header Appearance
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

		#endregion // HeaderAppearance

		#region DayOfWeek

		/// <summary>
		/// Returns an enumerated value which identifies the day of the week being formatted.
		/// </summary>
		/// <remarks>
		/// <p class="body">Read-only. Used to identify the object collection value for this day of the week.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DayOfWeekEnum DayOfWeek
		{
			get
			{
				return m_dayOfWeek;
			}
		}

		#endregion // DayOfWeek

		#endregion // Public Properties (Non-Static)

		#region Persistence

		#region DayAppearance Property

		/// <summary>
		/// Indicates whether or not the Calendar should serialize its Appearance property.
		/// </summary>
		/// <returns>Always false.</returns>
		protected bool ShouldSerializeAppearance()
		{
			// Always false, so ShouldSerialize below also always returns false and no appearance
			// of a weekday look is persisted.
			return false;
		}

		/// <summary>
		/// Resets the Appearance property; removing all formatting differences from the parent or 
		/// base object and making the MonoAppearance objects inheritable again (where possible).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if ( this.HasAppearance )
			{
				this.m_appearance.Reset();
				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}

		#endregion //DayAppearance Property

		#region HeaderAppearance Property

		/// <summary>
		/// Indicates whether or not the Calendar should serialize its HeaderAppearance property.
		/// </summary>
		/// <returns>Always false.</returns>
		protected bool ShouldSerializeHeaderAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the HeaderAppearance property; removing all formatting differences from 
		/// the parent or base object and making the MonoAppearance objects inheritable 
		/// again (where possible).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHeaderAppearance()
		{
			if ( this.HasHeaderAppearance )
			{
				this.m_headerAppearance.Reset();
				this.NotifyPropChange( PropertyIds.HeaderAppearance );
			}
		}

		#endregion //HeaderAppearance Property

		/// <summary>
		/// Resets property values to Empty.
		/// </summary>
		public void Reset()
		{
			this.ResetTag();
			this.ResetAppearance();
			this.ResetHeaderAppearance();
		}
		
		/// <summary>
		/// Indicates whether any property of this object should be serialized.
		/// </summary>
		public bool ShouldSerialize()
		{
			// Both terms are constant false, so this always returns false.
			return ( this.ShouldSerializeAppearance() ||
				this.ShouldSerializeHeaderAppearance() );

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
			if ( this.HasAppearance
				&& propChange.Source == this.m_appearance.RootAppearance )
				this.NotifyPropChange( PropertyIds.Appearance, propChange );

			if ( this.HasHeaderAppearance
				&& propChange.Source == this.m_headerAppearance.RootAppearance )
				this.NotifyPropChange( PropertyIds.HeaderAppearance, propChange );
		}

		#endregion // OnSubObjectPropChanged

		#region ToString

		/// <summary>
		/// Returns a string representation of the object.
		/// </summary>
		public override string ToString()
		{
			// "d1" prints the weekday number with at least one digit. The name comes from the
			// current culture, so for example 1 gives "DayOfWeekLook [1] - Monday" under an
			// English culture.
			return string.Format(
				"DayOfWeekLook [{0}] - {1}",
			   ((int)this.m_dayOfWeek).ToString("d1"),
				CultureInfo.CurrentCulture.DateTimeFormat.GetDayName((System.DayOfWeek)this.m_dayOfWeek));
		}

		#endregion // ToString

		#endregion // Base Class Overrides

		#region Nested Types

		#region DayOfWeekLookTypeConverter Class

		/// <summary>
		/// Class that handles conversion of the DayOfWeekLook type for the property grid.  Returns proper constructor information for serialization.
		/// </summary>
		public sealed class DayOfWeekLookTypeConverter : ExpandableObjectConverter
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
				if ( destinationType == null ) 
				{
					throw new ArgumentNullException();
				}

				// If we're dealing with an InstanceDescriptor then we need to serialize into a constructor
				// based upon our parameters.
				if ( destinationType == typeof( InstanceDescriptor ) && value is DayOfWeekLook )
				{
					DayOfWeekLook dayOfWeekLook = (DayOfWeekLook) value;

					// Looks up the public constructor that takes System.DayOfWeek; the stored enum
					// is cast back to that type to match it.
					ConstructorInfo constructorInfo = typeof( DayOfWeekLook ).GetConstructor( new Type[] { typeof( DayOfWeek ) } );
					if ( null != constructorInfo )
					{
						return new InstanceDescriptor( constructorInfo, new object[] { (DayOfWeek)dayOfWeekLook.m_dayOfWeek }, false );
					}
				}

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}

		#endregion //DayOfWeekLookTypeConverter Class

		#endregion // Nested Types

	}
	#endregion //DayOfWeekLook
}
