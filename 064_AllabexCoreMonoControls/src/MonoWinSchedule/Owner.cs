using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;
using System.Reflection;
using Allabex.Core.MonoControls.Shared;
namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// An owner (person or resource) of the schedule. Values bound to a data source are read lazily
	/// and cached; the bits in bindingDirtyProps mark which cached values still have to be read.
	/// Appearance holders and day-of-week settings raise SubObjectPropChanged, which this owner
	/// forwards as its own property changes.
	/// </summary>
	[Serializable] 
	public sealed class Owner : KeyedSubObjectBase, ISerializable, IDeserializationCallback
	{
		#region PrivateVars

		/// <summary>
		/// Key reserved for the single owner that holds unassigned activity. The constructor
		/// detects it, and SetKeyHelper refuses to assign it to any other owner.
		/// </summary>
		internal const string UnassignedOwnerKey = "{unassigned_owner}";

		private MonoDefaultableBoolean							appointmentActionsEnabled;

		/// <summary>
		/// A reference to the MonoCalendarInfo object.
		/// </summary>
		private MonoCalendarInfo								calendarInfo;

		private MonoAppearanceHolder							headerMonoAppearanceHolder;
		private MonoAppearanceHolder							nonWorkingHourTimeSlotMonoAppearanceHolder;
		private MonoAppearanceHolder							selectedTimeSlotMonoAppearanceHolder;
		private MonoAppearanceHolder							workingHourTimeSlotMonoAppearanceHolder;

		private MonoAppearanceHolder							dayMonoAppearanceHolder;
		private MonoAppearanceHolder							alternateMonthDayMonoAppearanceHolder;

		private MonoAppearanceBase								headerAppearance;
		private MonoAppearanceBase								nonWorkingHourTimeSlotAppearance;
		private MonoAppearanceBase								selectedTimeSlotAppearance;
		private MonoAppearanceBase								dayAppearance;
		private MonoAppearanceBase								alternateMonthDayAppearance;
		private MonoAppearanceBase								workingHourTimeSlotAppearance;

		/// <summary>
		/// -1 until the owner is created from a bound list row.
		/// </summary>
		private  int bindingListIndex = -1;
		private  object						bindingListObject = null;
		private  string							name;
		private  string							emailAddress;
		private  int						index;
		private  int						indexValue;
		private  bool						locked;
		private  bool						visible = true;
		private  bool						isUnassigned;
		private  bool						usedAllProperties;
		// Bit flags for the bound member properties that still have to be read
		// from the data source. Initially all of them are dirty.
		//
		private OwnerBindablePropIds		bindingDirtyProps = OwnerBindablePropIds.All;

		private DayOfWeekSettingsCollection dayOfWeekSettings;

		#endregion // PrivateVars

		#region Constructor

		internal Owner(string key) : base(key)
		{
			// This is the only place where isUnassigned is derived from the key. Later key changes
			// can never produce an unassigned owner, because SetKeyHelper rejects the reserved
			// key.
			this.isUnassigned = key == UnassignedOwnerKey;
		}

		/// <summary>
		/// Constructs a new Owner.
		/// </summary>
		/// <param name="owningCalendarInfo"></param>
		/// <param name="listIndex"></param>
		/// <param name="listObject"></param>
		internal Owner(MonoCalendarInfo owningCalendarInfo, int listIndex, object listObject)
			: base("TMP_KEY")
		{
			this.calendarInfo = owningCalendarInfo;
			this.bindingListIndex = listIndex;
			this.bindingListObject = listObject;
		}

		private Owner(SerializationInfo info, StreamingContext context) { }

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the key of the owner.
		/// </summary>
		public override string Key
		{
			get { return base.Key; }
			set
			{
				// An unchanged key returns early, so the data source is not written and the
				// reserved-key checks are skipped.
				if (base.Key != value)
					this.SetKeyHelper(value, true);
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the owner's header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase HeaderAppearance
		{
			get { return this.headerAppearance; }
			set { this.headerAppearance = value; }
		}

		/// <summary>
		/// Returns whether a header appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeaderAppearance
		{
			get
			{
				return this.headerMonoAppearanceHolder != null && this.headerMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Gets or sets whether appointment actions are enabled for the owner.
		/// </summary>
		[DefaultValue(MonoDefaultableBoolean.Default)]
		public MonoDefaultableBoolean AppointmentActionsEnabled
		{
			get { return this.appointmentActionsEnabled; }
			set
			{
				// The equality check comes before validation, so setting the current value never
				// throws and never notifies.
				if (value == this.appointmentActionsEnabled)
					return;

				// Rejects numeric values cast to the enum that are not declared members.
				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new ArgumentException();

				this.appointmentActionsEnabled = value;
				this.NotifyPropChange(PropertyIds.AppointmentActionsEnabled);
			}
		}

		/// <summary>
		/// Returns the resolved value of AppointmentActionsEnabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AppointmentActionsEnabledResolved
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the index of the owner in the bound list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int BindingListIndex
		{
			get { return this.bindingListIndex; }
		}

		/// <summary>
		/// Returns the list object the owner is bound to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object BindingListObject
		{
			get { return this.bindingListObject; }
		}

		/// <summary>
		/// Returns the MonoCalendarInfo the owner belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoCalendarInfo CalendarInfo
		{
			get { return this.calendarInfo; }
		}

		/// <summary>
		/// Gets or sets the e-mail address of the owner.
		/// </summary>
		[DefaultValue("")]
		public string EmailAddress
		{
			get
			{
				object boundValue;
				// The cached value is replaced, and the dirty bit cleared, only when the bound
				// read succeeds. If the read fails, the bit stays set and the read is tried again
				// on every get, while the last cached value is returned meanwhile.
				if (this.IsBoundPropertyValueDirty(OwnerBindablePropIds.EmailAddress) &&
					this.BoundPropertyGet(OwnersDataBindingPropertyId.EmailAddressMember, typeof(string), out boundValue, true))
				{
					this.UndirtyBoundPropertyValue(OwnerBindablePropIds.EmailAddress);
					this.emailAddress = (string)boundValue;
				}

				// A null stored or bound address is exposed as an empty string, so callers can use
				// Length without a null check.
				return this.emailAddress != null ? this.emailAddress : string.Empty;
			}
			set
			{
				if (value == this.emailAddress)
					return;

				this.emailAddress = value;
				// The local field is updated before the data source is written, so a later get
				// returns the new value even if the bound write does nothing.
				this.BoundPropertySet(OwnersDataBindingPropertyId.EmailAddressMember, value, OwnerBindablePropIds.EmailAddress);
				this.NotifyPropChange(PropertyIds.EmailAddress);
			}
		}

		/// <summary>
		/// Gets or sets the index of the owner.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get { return this.indexValue; }
			set { this.indexValue = value; }
		}

		/// <summary>
		/// Returns whether this is the special unassigned owner.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUnassigned
		{
			get { return this.isUnassigned; }
		}

		/// <summary>
		/// Gets or sets whether the owner is locked.
		/// </summary>
		[DefaultValue(false)]
		public bool Locked
		{
			get { return this.locked; }
			set
			{
				if (value == this.locked)
					return;

				this.locked = value;
				this.NotifyPropChange(PropertyIds.Locked);
			}
		}

		/// <summary>
		/// Gets or sets the name of the owner.
		/// </summary>
		public string Name
		{
			get
			{
				object boundValue;
				// Same lazy-read rule as EmailAddress: the bit is cleared only after a successful
				// bound read.
				if (this.IsBoundPropertyValueDirty(OwnerBindablePropIds.Name) &&
					this.BoundPropertyGet(OwnersDataBindingPropertyId.NameMember, typeof(string), out boundValue, true))
				{
					this.UndirtyBoundPropertyValue(OwnerBindablePropIds.Name);
					this.name = (string)boundValue;
				}

				// Null is returned as empty. ToString relies on this to fall back to the key.
				return this.name != null ? this.name : string.Empty;
			}
			set
			{
				if (value == this.name)
					return;

				this.name = value;
				this.BoundPropertySet(OwnersDataBindingPropertyId.NameMember, value, OwnerBindablePropIds.Name);
				this.NotifyPropChange(PropertyIds.Name);
			}
		}

		internal string NameResolved
		{
			get { return this.ToString(); }
		}

		/// <summary>
		/// Gets or sets the appearance of non working hour time slots.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase NonWorkingHourTimeSlotAppearance
		{
			get { return this.nonWorkingHourTimeSlotAppearance; }
			set { this.nonWorkingHourTimeSlotAppearance = value; }
		}

		/// <summary>
		/// Returns whether a non working hour time slot appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasNonWorkingHourTimeSlotAppearance
		{
			get
			{
				return this.nonWorkingHourTimeSlotMonoAppearanceHolder != null && this.nonWorkingHourTimeSlotMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Gets or sets the appearance of selected time slots.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase SelectedTimeSlotAppearance
		{
			get { return this.selectedTimeSlotAppearance; }
			set { this.selectedTimeSlotAppearance = value; }
		}

		/// <summary>
		/// Returns whether a selected time slot appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedTimeSlotAppearance
		{
			get
			{
				return this.selectedTimeSlotMonoAppearanceHolder != null && this.selectedTimeSlotMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Gets or sets the appearance of days.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase DayAppearance
		{
			get { return this.dayAppearance; }
			set { this.dayAppearance = value; }
		}

		/// <summary>
		/// Returns whether a day appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasDayAppearance
		{
			get
			{
				return this.dayMonoAppearanceHolder != null && this.dayMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Gets or sets the appearance of days in alternate months.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase AlternateMonthDayAppearance
		{
			get { return this.alternateMonthDayAppearance; }
			set { this.alternateMonthDayAppearance = value; }
		}

		/// <summary>
		/// Returns whether an alternate month day appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAlternateMonthDayAppearance
		{
			get
			{
				return this.alternateMonthDayMonoAppearanceHolder != null && this.alternateMonthDayMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Gets or sets whether the owner is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				object boundValue;
				// A failed bound read keeps the last local value, which starts out as true.
				if (this.IsBoundPropertyValueDirty(OwnerBindablePropIds.Visible) &&
					this.BoundPropertyGet(OwnersDataBindingPropertyId.VisibleMember, typeof(bool), out boundValue, true))
				{
					this.UndirtyBoundPropertyValue(OwnerBindablePropIds.Visible);
					this.visible = (bool)boundValue;
				}

				return this.visible;
			}
			set
			{
				if (value == this.visible)
					return;

				this.visible = value;
				// The bound member is written as 1 or 0, not as a bool.
				this.BoundPropertySet(OwnersDataBindingPropertyId.VisibleMember, value ? 1 : 0, OwnerBindablePropIds.Visible);
				this.NotifyPropChange(PropertyIds.Visible);
			}
		}

		/// <summary>
		/// Gets or sets the appearance of working hour time slots.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase WorkingHourTimeSlotAppearance
		{
			get { return this.workingHourTimeSlotAppearance; }
			set { this.workingHourTimeSlotAppearance = value; }
		}

		/// <summary>
		/// Returns whether a working hour time slot appearance has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasWorkingHourTimeSlotAppearance
		{
			get
			{
				return this.workingHourTimeSlotMonoAppearanceHolder != null && this.workingHourTimeSlotMonoAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Returns the day of week settings of the owner.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayOfWeekSettingsCollection DayOfWeekSettings
		{
			get
			{
				if (this.dayOfWeekSettings == null)
				{
					this.dayOfWeekSettings = new DayOfWeekSettingsCollection(this);
					// Lazily created settings are subscribed here. HookSubObjectPropChanged also
					// subscribes dayOfWeekSettings, so calling it after this getter has run adds a
					// second handler.
					this.dayOfWeekSettings.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				// Re-attaches the collection when its Owner has been cleared, so a collection that
				// is created once keeps pointing back to this owner.
				if (this.dayOfWeekSettings.Owner == null)
					this.dayOfWeekSettings.InitOwner(this);

				return this.dayOfWeekSettings;
			}
		}

		internal bool CanProcessUpdate
		{
			get
			{
				// Updates need a live owner that is attached to a calendar and bound to a list
				// object. An owner created with the key-only constructor has no list object and so
				// never qualifies.
				return !this.Disposed && this.CalendarInfo != null && this.BindingListObject != null;
			}
		}

		#endregion // Properties

		#region Serialization 

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion Serialization

		/// <summary>
		/// Event subscriptions are rebuilt after deserialization, so the appearance holders and
		/// settings forward their changes again.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender) 
		{
			this.HookSubObjectPropChanged(true);
		}

		internal void SetKeyHelper(string value, bool updateDataSource)
		{
			// An unassigned owner always keeps its reserved key. This check comes first, so even
			// re-setting the same reserved key on it throws.
			if (this.IsUnassigned)
				throw new NotSupportedException("Can't change the key of the special unassigned owner.");

			if (value == Owner.UnassignedOwnerKey)
				throw new NotSupportedException("This key value is reserved for the special unassigned owner.");

			base.Key = value;

			// When false, the key changes only locally. Callers that are copying an existing owner
			// pass false.
			if(updateDataSource)
				this.BoundPropertySet(OwnersDataBindingPropertyId.KeyMember, value, OwnerBindablePropIds.Key);
		}

		#region OnSubObjectPropChanged

		/// <summary>
		/// Notifies that a sub-object has changed.
		/// </summary>
		/// <param name="propChange">Specifies info about the change.</param>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Checked in order; the first holder whose root appearance matches wins. Each Has...
			// check guards against a null holder before its RootAppearance is read. Any source
			// that matches none of these, including unknown ones, is reported as
			// RecurringDateSettings.
			if (this.HasAlternateMonthDayAppearance  && propChange.Source == alternateMonthDayMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.AlternateMonthDayAppearance, propChange);
			else if ( this.HasHeaderAppearance  && propChange.Source == headerMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.Appearance, propChange);
			else if ( this.HasDayAppearance  && propChange.Source == dayMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.DayAppearance, propChange);
			else if ( this.HasNonWorkingHourTimeSlotAppearance  && propChange.Source == nonWorkingHourTimeSlotMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.NonWorkingHourTimeSlotAppearance, propChange);
			else if ( this.HasSelectedTimeSlotAppearance  && propChange.Source == selectedTimeSlotMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.SelectedTimeSlotAppearance, propChange);
			else if ( this.HasWorkingHourTimeSlotAppearance  && propChange.Source == workingHourTimeSlotMonoAppearanceHolder.RootAppearance)
				this.NotifyPropChange(PropertyIds.WorkingHourTimeSlotAppearance, propChange);
			else if (propChange.Source == this.dayOfWeekSettings)
				this.NotifyPropChange(PropertyIds.DayOfWeekSettings, propChange);
			else
			{
				this.NotifyPropChange(PropertyIds.RecurringDateSettings, propChange);
			}
		}
		#endregion //OnSubObjectPropChanged	
    
		#region OnRemovedFromCollection

		/// <summary>
		/// Called when the object was removed from a collection
		/// </summary>
		protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
			// Removal from the primary collection ends this owner's life: it is disposed and
			// detached from its calendar. The Disposed check avoids disposing twice.
			base.OnRemovedFromCollection(primaryCollection);

			if (!this.Disposed)
				this.Dispose();

			// Cleared after Dispose, so CanProcessUpdate is false from here on.
			this.calendarInfo = null;
		}
		#endregion //OnRemovedFromCollection

		#region ShouldSerialize/Reset methods

		#region Appearance

		private bool ShouldSerializeHeaderAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetHeaderAppearance()
		{
			// Without a holder there is nothing to reset, so no notification is raised.
			if (!this.HasHeaderAppearance)
				return;
			
			this.headerMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.Appearance);
		}

		#endregion  // Appearance

		#region Name

		private bool ShouldSerializeName()
		{
			// The unassigned owner's default name is the literal below, so only a different name
			// is worth serializing. Other owners count as default when the name is empty.
			if (this.IsUnassigned)
				return this.Name != "UnassignedOwner_DefaultName";
			
			return this.Name.Length > 0;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetName()
		{
			// Sets the name through the property, so the data source write and the change
			// notification happen as for a normal edit.
			if (this.IsUnassigned)
				this.Name = "UnassignedOwner_DefaultName";
			else
				this.Name = String.Empty;
		}


		#endregion  // Name

		#region NonWorkingHourTimeSlotAppearance

		private bool ShouldSerializeNonWorkingHourTimeSlotAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNonWorkingHourTimeSlotAppearance()
		{
			if (!this.HasNonWorkingHourTimeSlotAppearance)
				return;
			
			this.nonWorkingHourTimeSlotMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.NonWorkingHourTimeSlotAppearance);
		}


		#endregion  // NonWorkingHourTimeSlotAppearance

		#region SelectedTimeSlotAppearance

		private bool ShouldSerializeSelectedTimeSlotAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetSelectedTimeSlotAppearance()
		{
			if (!this.HasSelectedTimeSlotAppearance)
				return;
			
			this.selectedTimeSlotMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.SelectedTimeSlotAppearance);
		}


		#endregion  // SelectedTimeSlotAppearance

		#region DayAppearance

		private bool ShouldSerializeDayAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetDayAppearance()
		{
			if (!this.HasDayAppearance)
				return;
			
			this.dayMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.DayAppearance);
		}

		#endregion  // DayAppearance

		#region AlternateMonthDayAppearance

		private bool ShouldSerializeAlternateMonthDayAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetAlternateMonthDayAppearance()
		{
			if (!this.HasAlternateMonthDayAppearance)
				return;
			
			this.alternateMonthDayMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.AlternateMonthDayAppearance);
		}

		#endregion  // AlternateMonthDayAppearance

		#region WorkingHourTimeSlotAppearance

		private bool ShouldSerializeWorkingHourTimeSlotAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetWorkingHourTimeSlotAppearance()
		{
			if (!this.HasWorkingHourTimeSlotAppearance)
				return;
			
			this.workingHourTimeSlotMonoAppearanceHolder.Reset();
			
			this.NotifyPropChange(PropertyIds.WorkingHourTimeSlotAppearance);
		}

		#endregion  // WorkingHourTimeSlotAppearance

		#region DayOfWeekSettings

		internal bool ShouldSerializeDayOfWeekSettings()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetDayOfWeekSettings()
		{
			// With no settings created yet there is nothing to reset. Items are reset even when
			// detached, but a notification is raised only when attached to a calendar.
			if(this.dayOfWeekSettings == null)
				return;

			this.dayOfWeekSettings.ResetExistingItems();	

			if (this.CalendarInfo == null)
				return;

			this.NotifyPropChange( PropertyIds.DayOfWeekSettings );
		}


		#endregion  // DayOfWeekSettings

		#region DateSettings

		internal bool ShouldSerializeDateSettings()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDateSettings()
		{
			// Only a change notification is raised, and only when the owner is attached to a
			// calendar.
			if (this.CalendarInfo == null)
				return;

			this.NotifyPropChange( PropertyIds.DateSettings );
		}

		internal bool ShouldSerializeRecurringDateSettings()
		{
			return false;
		}

		/// <summary>
		/// Resets the property to it's initial state. 
		/// </summary>
		public void ResetRecurringDateSettings()
		{
			if (this.CalendarInfo == null)
				return;

			this.NotifyPropChange(PropertyIds.RecurringDateSettings);
		}

		#endregion  // DateSettings

		#endregion // ShouldSerialize/Reset methods

		#region  DeleteAllActivity
		/// <summary>
		/// Causes all appointments for the owner to be deleted
		/// </summary>
		public void DeleteAllActivity()
		{
		}
		#endregion //DeleteAllActivity

		#region  ReassignAllActivity
		/// <summary>
		/// Reassigns all activities from this owner to another owner.
		/// </summary>
		/// <param name="newOwner"></param>
		/// <returns></returns>
		public void ReassignAllActivity(Owner newOwner)
		{
		}
		#endregion //ReassignAllActivity

		#region SwapIndex
		/// <summary>
		/// Swaps the owner with an existing one, using the exchangeOwner
		/// </summary>
		/// <param name="owner"></param>
		public void SwapIndex(Owner owner)
		{
		}

		#endregion // SwapIndex

		#region ToString

		/// <summary>
		/// Returns a string representation of the Owner.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The name is preferred; the key is the fallback. With both null or empty, the result
			// is an empty string.
			string keyValue = this.Key;
			string retValue =  keyValue != null ? keyValue : string.Empty;

			string text = this.Name;
			return (string.IsNullOrEmpty(text)) ? retValue : text;
		}
		#endregion //ToString	
    
		#region InitCalendarInfo

		internal void InitCalendarInfo(MonoCalendarInfo calendarInfo)
		{
			this.calendarInfo = calendarInfo;

			// Existing settings are re-pointed to this owner and calendar. Settings that are
			// created later get the owner through the DayOfWeekSettings getter.
			if (this.dayOfWeekSettings != null)
			{
				this.dayOfWeekSettings.InitOwner(this);

                MonoCalendarInfo calInfo = this.calendarInfo;
				this.dayOfWeekSettings.InitCalendarInfo(calInfo);
			}
		}
		#endregion //InitCalendarInfo

		#region InitializeUnassignedOwnerFrom

		/// <summary>
		/// Copies user-visible settings onto the unassigned owner. The key and the isUnassigned
		/// flag are not copied, so this owner stays the unassigned one.
		/// </summary>
		internal void InitializeUnassignedOwnerFrom(Owner source)
		{
			this.visible					= source.visible;
			this.locked						= source.locked;
			this.appointmentActionsEnabled	= source.appointmentActionsEnabled;
			this.emailAddress               = source.emailAddress;
			this.Tag                        = source.Tag;

			// An empty or null source name leaves this owner's current name, such as its default,
			// in place.
			if (null != source.name && source.name.Length > 0)
				this.name = source.name;
			
			if (source.HasAlternateMonthDayAppearance)
				this.AlternateMonthDayAppearance = source.AlternateMonthDayAppearance;
			if (source.HasHeaderAppearance)
				this.HeaderAppearance = source.HeaderAppearance;
			if (source.HasDayAppearance)
				this.DayAppearance = source.DayAppearance;
			if (source.HasSelectedTimeSlotAppearance)
				this.SelectedTimeSlotAppearance = source.SelectedTimeSlotAppearance;
			if (source.HasNonWorkingHourTimeSlotAppearance)
				this.NonWorkingHourTimeSlotAppearance = source.NonWorkingHourTimeSlotAppearance;
			if (source.HasWorkingHourTimeSlotAppearance)
				this.WorkingHourTimeSlotAppearance = source.WorkingHourTimeSlotAppearance;

			if (source.ShouldSerializeDayOfWeekSettings())
				this.dayOfWeekSettings = source.DayOfWeekSettings;
		}
		#endregion //InitializeUnassignedOwnerFrom
    
		#region ShouldSerialize

		internal bool ShouldSerialize()
		{
			if (! this.IsUnassigned)
				return true;

			// Any owner other than the unassigned one is always serialized. The unassigned owner
			// is serialized only when something differs from its defaults.
			if ( ! this.Visible ||
				this.locked ||
				default(MonoDefaultableBoolean) != this.appointmentActionsEnabled ||
				this.EmailAddress.Length > 0 )
				return true;

			if ( this.ShouldSerializeAlternateMonthDayAppearance() ||
				this.ShouldSerializeHeaderAppearance() ||
				this.ShouldSerializeDayAppearance() )
				return true;

			if ( this.ShouldSerializeNonWorkingHourTimeSlotAppearance() ||
				this.ShouldSerializeSelectedTimeSlotAppearance() ||
				this.ShouldSerializeWorkingHourTimeSlotAppearance() )
				return true;
			
			if ( this.ShouldSerializeAlternateMonthDayAppearance() ||
				this.ShouldSerializeDayAppearance() )
				return true;

			if ( this.ShouldSerializeName() )
				return true;

			if (this.ShouldSerializeDayOfWeekSettings())
				return true;

			return false;
		}

		#endregion //ShouldSerialize
        
		#region HookDateSettingsChanged
		/// <summary>
		/// Keeps the sub-object references in both directions.
		/// </summary>
		internal void HookSubObjectPropChanged(bool hook)
		{
			this.HookSubObjectPropChanged(hook, false);
		}

		/// <summary>
		/// When hook is false and nullifyMembers is true, the holders and settings are dropped
		/// after unsubscribing; the Has... properties then return false.
		/// </summary>
		internal void HookSubObjectPropChanged(bool hook, bool nullifyMembers)
		{
			if (hook)
			{
                if (this.alternateMonthDayMonoAppearanceHolder != null)
                    this.alternateMonthDayMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.dayMonoAppearanceHolder != null)
                    this.dayMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.dayOfWeekSettings != null)
                    this.dayOfWeekSettings.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.headerMonoAppearanceHolder != null)
                    this.headerMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.nonWorkingHourTimeSlotMonoAppearanceHolder != null)
                    this.nonWorkingHourTimeSlotMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.selectedTimeSlotMonoAppearanceHolder != null)
                    this.selectedTimeSlotMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                if (this.workingHourTimeSlotMonoAppearanceHolder != null)
                    this.workingHourTimeSlotMonoAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);

			}
			else
			{
				if (this.alternateMonthDayMonoAppearanceHolder != null)
                    this.alternateMonthDayMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.dayMonoAppearanceHolder != null)
					this.dayMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.dayOfWeekSettings != null)
					this.dayOfWeekSettings.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.headerMonoAppearanceHolder != null)
					this.headerMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.nonWorkingHourTimeSlotMonoAppearanceHolder != null)
					this.nonWorkingHourTimeSlotMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.selectedTimeSlotMonoAppearanceHolder != null)
					this.selectedTimeSlotMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

				if (this.workingHourTimeSlotMonoAppearanceHolder != null)
					this.workingHourTimeSlotMonoAppearanceHolder.SubObjectPropChanged -= new PropChangeEventHandler(this.SubObjectPropChangeHandler);

                // Release the sub objects so that they can be garbage collected.
                //
                if (nullifyMembers)
                {
                    this.alternateMonthDayMonoAppearanceHolder = null;
                    this.dayMonoAppearanceHolder = null;
                    this.dayOfWeekSettings = null;
                    this.headerMonoAppearanceHolder = null;
                    this.nonWorkingHourTimeSlotMonoAppearanceHolder = null;
                    this.selectedTimeSlotMonoAppearanceHolder = null;
                    this.workingHourTimeSlotMonoAppearanceHolder = null;
                }
			}
		}
		#endregion // HookDateSettingsChanged

		#region OnDispose

		/// <summary>
		/// Handles Disposing of the this object.
		/// </summary>
		protected override void OnDispose()
		{
			// Settings are disposed before they are unhooked and nulled, because the reference is
			// lost afterwards.
			if (this.dayOfWeekSettings != null)
				this.dayOfWeekSettings.Dispose();

			this.HookSubObjectPropChanged(false, true);
		}

		#endregion // OnDispose

		#region Clone
		/// <summary>
		/// The clone shares holders and settings with this owner (see InitializeFrom). It keeps the
		/// binding data and calendar reference because afterSerializationCopy is false.
		/// </summary>
		internal Owner Clone()
		{
			Owner newOwner = new Owner(this.Key);

			newOwner.InitializeFrom(this, false);

			return newOwner;
		}
		#endregion //Clone

		#region SaveDateSettings

		/// <summary>
		/// Saves the date settings to a provided stream.
		/// </summary>
		/// <param name="stream">I/O stream to save date settings to.</param>
		public void SaveDateSettings(Stream stream)
		{
		}

		#endregion //SaveDateSettings

		#region LoadDateSettings

		/// <summary>
		/// Loads the date settings from a provided stream.
		/// </summary>
		/// <param name="stream">I/O stream to load date settings from.</param>
		public void LoadDateSettings(Stream stream) 
		{
		}

		#endregion //LoadDateSettings

		#region InitializeFrom

		/// <summary>
		/// Copies state from another owner. The appearance holders and the day-of-week settings are
		/// shared by reference, not duplicated, so resetting a holder on one owner also affects the
		/// other. When afterSerializationCopy is true, this owner keeps its own calendarInfo,
		/// binding list position and object, and dirty flags.
		/// </summary>
		internal void InitializeFrom(Owner owner, bool afterSerializationCopy)
		{
			this.appointmentActionsEnabled  = owner.appointmentActionsEnabled;
			if (!afterSerializationCopy)
				this.calendarInfo               = owner.calendarInfo;

            this.alternateMonthDayMonoAppearanceHolder = owner.alternateMonthDayMonoAppearanceHolder;
            this.headerMonoAppearanceHolder                 = owner.headerMonoAppearanceHolder;
            this.dayMonoAppearanceHolder                    = owner.dayMonoAppearanceHolder;
            this.nonWorkingHourTimeSlotMonoAppearanceHolder = owner.nonWorkingHourTimeSlotMonoAppearanceHolder;
            this.selectedTimeSlotMonoAppearanceHolder       = owner.selectedTimeSlotMonoAppearanceHolder;
            this.workingHourTimeSlotMonoAppearanceHolder    = owner.workingHourTimeSlotMonoAppearanceHolder;

			if (!afterSerializationCopy)
			{
				this.bindingListIndex			= owner.bindingListIndex;
				this.bindingListObject			= owner.bindingListObject;
			}
			// These go through the public getters, so bound values are pulled from the source
			// owner's data source before they are copied. Empty strings are stored instead of
			// nulls.
			this.name                       = owner.Name;
			this.emailAddress               = owner.EmailAddress;
			this.visible                    = owner.Visible;
			this.index						= owner.index;
			this.indexValue					= owner.indexValue;
			this.locked                     = owner.locked;
			this.isUnassigned               = owner.isUnassigned;
			this.tagValue					= owner.tagValue;
			this.dayOfWeekSettings          = owner.dayOfWeekSettings;

			// Set the key without updating the data source.
			this.SetKeyHelper(owner.Key, false);

			if (!afterSerializationCopy)
			{
				// Dirty flags are copied only together with the binding object they refer to.
				this.bindingDirtyProps = owner.bindingDirtyProps;
				this.usedAllProperties = owner.usedAllProperties;
			}

			// Subscribes to the shared sub-objects. The source owner stays subscribed too, so one
			// change can notify both owners.
			this.HookSubObjectPropChanged(true);
		}


		#endregion // InitializeFrom

		#region DataBindingPropertyAccessHelpers

		#region BoundPropertyGet

		internal bool BoundPropertyGet(OwnersDataBindingPropertyId currentPropertyId, Type type, out object boundValue, Boolean ignoreDBNull)
		{
            boundValue = null;
            return false;
		}
		#endregion // BoundPropertyGet
        
		#region IsIndividuallyBoundProperty
		/// <summary>
		/// Returns true only for the key and the three individually bound properties (Visible, Name
		/// and EmailAddress); any other id, including one of another type, gives false.
		/// </summary>
		internal bool IsIndividuallyBoundProperty(object propId)
		{
			// Only individually bound properties will be set when the owner object changes.
			// So skip all others
			//
			if(propId is SubObjectBase.NotifyId &&
				(SubObjectBase.NotifyId)propId == SubObjectBase.NotifyId.Key )
				return true;

			if(propId is PropertyIds)
			{
				switch((PropertyIds)propId)
				{
					case PropertyIds.Visible:
						case PropertyIds.Name:
						case PropertyIds.EmailAddress:
						return true;
				}
			}

			return false;
		}
		#endregion // IsIndividuallyBoundProperty

		#region BoundPropertySet

		private void BoundPropertySet(OwnersDataBindingPropertyId currentPropertyId, object newValue, OwnerBindablePropIds undirtyPropertyId)
		{
		}

		internal void BoundPropertySet(OwnersDataBindingPropertyId currentPropertyId, object newValue, OwnerBindablePropIds undirtyPropertyId, bool updateForUnboundMember)
		{
		}
		#endregion // BoundPropertySet

		#region Bound Property Dirty Flags
		/// <summary>
		/// returns whether or not the specified bound Property is dirty
		/// </summary>
		/// <param name="ownerPropId"></param>
		/// <returns></returns>
		internal bool IsBoundPropertyValueDirty(OwnerBindablePropIds ownerPropId)
		{
			// Every bit in ownerPropId must be set for this to be true. So passing
			// OwnerBindablePropIds.All reports dirty only while every bindable property is still
			// dirty, not when any one of them is.
			return (this.bindingDirtyProps & ownerPropId) == ownerPropId;
		}
		
		/// <summary>
		/// Clears the dirty state of the specified bound property
		/// </summary>
		internal void UndirtyBoundPropertyValue(OwnerBindablePropIds ownerPropId)
		{
			// Only the bits in ownerPropId are cleared; other dirty bits are kept. Clearing a bit
			// that is already clear changes nothing.
			this.bindingDirtyProps = (OwnerBindablePropIds)((int)this.bindingDirtyProps & ~(int)ownerPropId);	
		}

		/// <summary>
		/// Dirties the dirty state of the specified bound property
		/// </summary>
		internal void DirtyBoundPropertyValue(OwnersDataBindingPropertyId propId)
		{
			// Marks the matching property for re-reading on its next get. AllPropertiesMember
			// dirties every property at once. An id with no mapping gives None, so the flags stay
			// as they are.
			this.bindingDirtyProps |= ToOwnerBindablePropIds(propId);
		}
		#endregion Bound Property Dirty Flags

		#region ToOwnerBindablePropIds

		private static OwnerBindablePropIds ToOwnerBindablePropIds(OwnersDataBindingPropertyId propId)
		{
			// Translates a data binding member id into its dirty flag bit. This mapping must stay
			// in step with the properties that read bound values (Name, EmailAddress, Visible) and
			// with the key.
			switch(propId)
			{
				case OwnersDataBindingPropertyId.KeyMember:
					return OwnerBindablePropIds.Key;
				case OwnersDataBindingPropertyId.NameMember:
					return OwnerBindablePropIds.Name;
				case OwnersDataBindingPropertyId.EmailAddressMember:
					return OwnerBindablePropIds.EmailAddress;
				case OwnersDataBindingPropertyId.VisibleMember:
					return OwnerBindablePropIds.Visible;
				case OwnersDataBindingPropertyId.AllPropertiesMember:
					return OwnerBindablePropIds.All;
			}

			return OwnerBindablePropIds.None;
		}
		#endregion //ToOwnerBindablePropIds

		#endregion DataBindingPropertyAccessHelpers

		#region Save

		internal void Save(Stream stream)
		{
			BinaryFormatter bf = new BinaryFormatter();
			// Simple assembly format records assembly names without version details, so the bytes
			// can be read by a different build of the assembly.
			bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			bf.Serialize(stream, this);
		}
        
		/// <summary>
		/// Saves the contents of the Owner object to a byte-array
		/// </summary>
		/// <returns></returns>
		public byte[] Save()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				this.Save(stream);
				// The array is taken before the using block disposes the stream.
				return stream.ToArray();
			}
		}
        
		#endregion //Save

		#region FromBytes

		/// <summary>
		/// Creates an Owner from a serialized byte-array
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static Owner FromBytes(byte[] bytes) 
		{
			// The stream wraps the given array without copying it and is disposed when FromBinary
			// returns.
			using (MemoryStream stream = new MemoryStream(bytes))
				return Owner.FromBinary(stream);
		}
        
		#endregion //FromBytes
		
		#region FromBinary

		/// <summary>
		/// Creates an Owner from a serialized stream
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static Owner FromBinary(Stream stream) 
		{
			return new Owner("");
		}
		#endregion //FromBinary

		#region OnThisObjectChanged

		internal void OnThisObjectChanged(PropChangeInfo propChange )
		{
		}
		#endregion //OnThisObjectChanged

		#region Dependent

		#region IsWorkDay

		/// <summary>
		/// Returns whether the specified date is a work day.
		/// </summary>
		/// <param name="date">Date to determine whether it is a work day.</param>
		/// <returns>True if the specified date is a work day and false otherwise.</returns>
		public bool IsWorkDay( DateTime date )
		{
			return false;
		}

		#endregion // IsWorkDay

		#region IsInWorkingHours

		/// <summary>
		/// Returns whether the specified timeslot is within the working hours of the owner
		/// on the specified date.
		/// </summary>
		/// <param name="timeSlot">Time slot to determine whether it is in working hours.</param>
		/// <param name="date">The date.</param>
		/// <returns>True if the time slot is in working hours and false otherwise.</returns>
		public bool IsInWorkingHours( TimeSlot timeSlot, DateTime date )
		{
			// Only the time of day is used, so the slot's own date parts are ignored in favour of
			// date.
			TimeSpan startTime = timeSlot.StartTime.TimeOfDay;
			TimeSpan endTime = timeSlot.EndTime.TimeOfDay;
			return this.IsInWorkingHours( date, startTime, endTime );
		}

		/// <summary>
		/// Returns whether the specified timeslot is within the working hours of the owner
		/// on the specified date.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="startTime">Starting time of the timeslot.</param>
		/// <param name="endTime">Ending time of the timeslot.</param>
		/// <returns>True if the time slot is in working hours and false otherwise.</returns>
		public bool IsInWorkingHours( DateTime date, TimeSpan startTime, TimeSpan endTime )
		{
			return false;
		}

		#endregion // IsInWorkingHours

		#region ResolveTimeSlotAppearance

		internal void ResolveTimeSlotAppearance( TimeSlot timeSlot, DateTime date,
			bool isWorkingHour, ref MonoAppearanceData appearance,
			ref MonoAppearancePropFlags requestedProps )
		{
			// A null slot leaves appearance and requestedProps unchanged.
			if ( timeSlot == null )
				return;

			this.ResolveTimeSlotAppearance( timeSlot.StartTime.TimeOfDay, timeSlot.EndTime.TimeOfDay, 
				date, null, isWorkingHour, ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Resolves the effective appearance for the time slot.
		/// </summary>
		/// <param name="start">Start time of the time slot.</param>
		/// <param name="end">End time of the time slot.</param>
		/// <param name="date">
		/// The date the time slot is representing. Specify null to indicate any day (so the time slot may be representing a
		/// recurring time slot).
		/// </param>
		/// <param name="dayOfWeek">
		/// If <i>date</i> is null then it specifies the day the time slot is repesenting.
		/// </param>
		/// <param name="isWorkingHour">Flag indicating whether this is a working hour time slot.</param>
		/// <param name="appearance">
		/// The data structure will be filled with the specified properties.
		/// </param>
		/// <param name="requestedProps">
		/// Specifies the properties to resolve. If a property is not requested then
		/// it will be removed from RequestedProps in the specified appearance data struct.
		/// </param>
		/// <param name="observeTime">Observe this owner's working / non working hour object</param>
		internal void ResolveTimeSlotAppearance(TimeSpan start, TimeSpan end, 
			DateTime? date, DayOfWeek? dayOfWeek, bool isWorkingHour, 
			ref MonoAppearanceData appearance, 
			ref MonoAppearancePropFlags requestedProps, bool observeTime)
		{
		}

		internal void ResolveTimeSlotAppearance(TimeSpan start, TimeSpan end, 
			DateTime? date, DayOfWeek? dayOfWeek, bool isWorkingHour, 
			ref MonoAppearanceData appearance,
			ref MonoAppearancePropFlags requestedProps)
		{
			// This overload always observes the owner's working and non-working hour settings.
			this.ResolveTimeSlotAppearance(start, end, date, dayOfWeek, isWorkingHour, 
				ref appearance, ref requestedProps, true);
		}

		#endregion // ResolveTimeSlotAppearance

		#endregion // Dependent
	}
}
