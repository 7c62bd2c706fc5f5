using System;

#if !MONO_STUB_CODE
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Allabex.Core.MonoControls.Shared;
#endif

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// Represents the settings of a <see cref="TimeSlot"/>.
	/// </summary>
	[Serializable()]
	public class TimeSlotSettings:
	Allabex.Core.MonoControls.Shared.SubObjectBase,
	ISerializable
	{
		#region Private Vars
		// By using MonoDefaultableBoolean we support ability to revert to parent manager's value.
		private MonoDefaultableBoolean isWorkDay;
		private TimeRangesCollection workingHours;

		#endregion //Private Vars

		#region Constructor
		internal TimeSlotSettings()
		{
		}

		/// <summary>
		/// Constructor used by the serialization engine during deserialization process.
		/// </summary>
		protected TimeSlotSettings(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion //Constructor

		#region Methods

		#region Public Methods

		#region ShouldSerialize

		/// <summary>
		/// Returns whether the TimeSlotSettings object needs to serialize itself.
		/// </summary>
		/// <returns>Always true.</returns>
		public virtual bool ShouldSerialize()
		{
			return true;
		}
		#endregion //ShouldSerialize

		#region Reset

		/// <summary>
		/// Resets all the properties to their default values. 
		/// </summary>
		public virtual void Reset() {
			this.ResetIsWorkDay();
            this.ResetWorkingHours();

			this.ResetTag();
		}

		#endregion //Reset

		#endregion //Public Methods

		#region Non-Public Methods

		#region IsInWorkingHours
		internal virtual MonoDefaultableBoolean IsInWorkingHours(ref TimeSpan timeSlotStart, ref TimeSpan timeSlotEnd) {
			
			if(!this.ShouldSerializeWorkingHours())
				return MonoDefaultableBoolean.Default;

			foreach(TimeRange timeRange in this.WorkingHours) {
				if ( timeRange.IsInRange( timeSlotStart, timeSlotEnd ) )
					return MonoDefaultableBoolean.True;
			}

			return MonoDefaultableBoolean.False;
		}
        #endregion //IsInWorkingHours

		#region TrimDate
		/// <summary>
		/// Removes the time portion of the date.
		/// </summary>
		internal static void TrimDate( ref DateTime date ) {
			if ( date.TimeOfDay == TimeSpan.Zero )
				return;

			date = date.Date;
		}
		#endregion //TrimDate

		#region ISerializable interface implementation

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			this.GetObjectData(info, context);
		}

		internal virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
		}
		#endregion //ISerializable interface implementation

		#endregion //Non-Public Methods

		#region Protected Methods

		/// <summary>
		/// Override of Dispose for this class
		/// </summary>
		protected override void OnDispose()
		{
			this.ResetWorkingHours();

			base.OnDispose();
		}
            
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange) {
			this.NotifyPropChange(this.workingHours == propChange.Source ? PropertyIds.WorkingHours : default(PropertyIds), propChange);

		}

		#endregion // Protected Methods
			
		#endregion //Methods
	
		#region Properties

        #region IsWorkDay

        /// <summary>
        /// Indicates whether the corresponding time slot represents a working period.
        /// Normally the value is only retrieved at runtime. To get the actual value if overriden
        /// by the user use <see cref="ShouldSerializeIsWorkDay"/> method. When set to Default
        /// (i.e. MonoDefaultableBoolean.Default), it defaults to the value of the owner manager's
        /// corresponding IsWorkDay property.
        /// </summary>
        public MonoDefaultableBoolean IsWorkDay {
			get {
				return this.isWorkDay;
			}

			set {
				if ( value == this.isWorkDay )
					return;
						
				this.isWorkDay = value;

				this.NotifyPropChange( PropertyIds.IsWorkDay );
			}
        }



        internal bool ShouldSerializeIsWorkDay() {
			return this.isWorkDay != MonoDefaultableBoolean.Default;
		}



		internal void ResetIsWorkDay() {
			this.IsWorkDay = MonoDefaultableBoolean.Default;
        }

        #endregion //IsWorkDay

        #region WorkingHours
        /// <summary>
        /// Gets a collection of <see cref="TimeRange"/> objects.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The WorkingHours property is used to specify additional working hours for a particular time slot. 
        /// For example, to emphasize active appointment times against complimentary personal time during weekends. 
        /// To control the visual appearance of the time slots use <see cref="MonoScheduleSettings.TimeSlotStyle"/> 
        /// and <see cref="MonoScheduleSettings.TimeSlotStyleOutOfRange"/> properties.
        /// </para>
        /// </remarks>
        public TimeRangesCollection WorkingHours {
            get {
				if ( this.workingHours == null ) {
					// Instantiate the time ranges collection.
					//
					this.workingHours = new TimeRangesCollection( );

					this.workingHours.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

                return this.workingHours;
            }
		}

        internal bool ShouldSerializeWorkingHours() {
			return this.workingHours != null && this.workingHours.Count > 0;  
		}

		/// <summary>
		/// Resets the <see cref="WorkingHours"/> to its default value which is no time ranges.
		/// </summary>
		internal void ResetWorkingHours() {
			if ( this.workingHours == null )
				return;

            this.workingHours.ClearHelper(false);

			this.workingHours.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				
			this.workingHours = null;
		}
		#endregion //WorkingHours

		#endregion //Properties
	}
}
