using System;
using System.ComponentModel;
using System.Drawing;


namespace Allabex.Core.MonoControls.MonoWinSchedule.CalendarCombo
{

	/// <summary>
	/// CalendarComboEditor class.
	/// </summary>
	public class CalendarComboEditor : EditorWithText, IEmbeddableTextBoxListener
	{

		// Instance variables
		//
		private MonoCalendarCombo calendarComboControl = null;

		private bool isStandalone = false;

		/// <summary>
		/// The close up event handler for the drop-down calendar.
		/// </summary>
		private EventHandler calendarCloseUpHandler = null;


		/// <summary>
		/// Determines whether the calendar popup is being closed up within
		/// the scope of OnBeforeExitEditMode call on the editor.
		/// </summary>
		private bool isInOnBeforeExitEditMode = false;

		// Determines whether the time portion of the value is preserved
		// when the date portion is changed.
		//
		private bool preserveTimePortion = false;

		#region DropDownCalendar

		// calendar close up event handler
		//
		private System.EventHandler CalendarCloseUpHandler
		{
			// Created once and cached, so the same delegate instance can be attached and detached.
			get
			{
				if (null == this.calendarCloseUpHandler)
					this.calendarCloseUpHandler = new EventHandler(this.OnCalendarCloseUp);
				return this.calendarCloseUpHandler;
			}
		}

		#endregion DropDownCalendar

		#region Public Accessors

		/// <summary>
		/// The editor supports a drop down.
		/// </summary>
		public override bool SupportsDropDown
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Indicates whether the editor is currently inside OnBeforeExitEditMode.
		/// </summary>
		internal bool IsInOnBeforeExitEditMode
		{
			// Lets code run during close-up tell whether the close-up is part of leaving edit
			// mode.
			get
			{
				return this.isInOnBeforeExitEditMode;
			}
		}

		/// <summary>
		/// The editor cannot receive focus.
		/// </summary>
		public override bool CanFocus
		{
			get
			{
				return false;
			}
		}

		internal MonoCalendarCombo CalendarComboControl
		{
			get
			{
				return this.calendarComboControl;
			}
		}

        /// <summary>
        /// The format string is applied while in edit mode.
        /// </summary>
        protected override bool AppliesFormatStringWhenInEditMode
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// The type of value edited, always <see cref="System.DateTime"/>.
		/// </summary>
        public override Type ExpectedType
		{
			get
			{
				// Use DateTime instead of Object so that CalendarCombo doesn't allow
				// you to enter numbers into it.
				//
				return typeof(System.DateTime);
			}
			// The value is stored in the base, but the getter above always reports DateTime.
			set
			{
				base.ExpectedType = value;
			}
		}

		#region PreserveTimePortion

		/// <summary>
		/// Determines whether the time portion of the current date and time value
		/// is getting preserved.
		/// </summary>
		internal bool PreserveTimePortion
		{
			get
			{
				return this.preserveTimePortion;
			}
			set
			{
				this.preserveTimePortion = value;
			}
		}
		#endregion PreserveTimePortion

		#endregion Public Accessors

		#region Constructor

		/// <summary>
		/// CalendarComboEditor constructor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="isStandalone"></param>
		public CalendarComboEditor(MonoCalendarCombo control, bool isStandalone)
			:
			base()
		{
			this.calendarComboControl = control;

			// reset the instance vars
			//
			this.isStandalone = isStandalone;   // this is false most of the time
		}

		/// <summary>
		/// CalendarComboEditor constructor 
		/// </summary>
		/// <param name="control"></param><param name="isStandalone"></param><param name="defaultOwner"></param>
		public CalendarComboEditor(MonoCalendarCombo control, bool isStandalone, MonoEmbeddableEditorOwnerBase defaultOwner)
			:
			base(defaultOwner)
		{
			this.calendarComboControl = control;

			// reset the instance vars
			//
			this.isStandalone = isStandalone;
		}
		#endregion Constructor

		#region Methods

		#region DoDropDown

        /// <summary>
        /// Reports a successful drop-down without doing any work of its own.
        /// </summary>
        protected override bool DoDropDown()
        {
            return true;
        }
        #endregion DoDropDown

		#region DoCloseUp

		protected override void DoCloseUp()
		{
		}
		#endregion DoCloseUp

		#region OnBeforeExitEditMode

		/// <summary>
		/// Marks the editor as being inside OnBeforeExitEditMode while the base
		/// implementation runs.
		/// </summary>
		/// <param name="cancel">Pass by ref</param>
		/// <param name="forceExit">If true, exit out of edit-mode regardless.</param>
        /// <param name="applyChanges">Whether to apply changes - set to false if want to cancel changes</param>
		protected override void OnBeforeExitEditMode(ref bool cancel, bool forceExit, bool applyChanges)
		{
			try
			{
				// try/finally clears the flag even if the base throws, so later close-ups are not
				// taken as part of exiting.
				this.isInOnBeforeExitEditMode = true;
				base.OnBeforeExitEditMode(ref cancel, forceExit, applyChanges);
			}
			finally
			{
				this.isInOnBeforeExitEditMode = false;
			}
		}
		#endregion OnBeforeExitEditMode

		#region OnAfterEnterEditMode
		protected override void OnAfterEnterEditMode()
		{
	        try
	        {
	            base.OnAfterEnterEditMode();

	            // Don't bother proceeding if the base class' OnAfterEnterEditMode was not successful.
	            //
	            if (!this.IsInEditMode)
	                return;
	        }
	        finally
	        {}
		}
		#endregion OnAfterEnterEditMode

		#region CanEditType

		/// <summary>
		/// The editor does not edit any type directly.
		/// </summary>
		/// <param name="type"></param>
		public override bool CanEditType(Type type)
		{
            // The TextBox itself doesn't allow modification, it's the DropDown where we
            // need to account for this.
            return false;
		}

		#endregion CanEditType

		#region CanRenderType

		/// <summary>
		/// returns true if the editor can render the type passed in.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanRenderType(Type type)
		{
			// Mirrors CanEditType, so it is always false.
			return this.CanEditType(type);
		}
		#endregion CanRenderType

		#region End of critical methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetEditorValueInternal(object newVal)
		{
		}
		#endregion End of critical methods

		#region GetSize

		/// <summary>
		/// Returns an empty size.
		/// </summary>
        /// <param name="sizeInfo"></param>
        /// <returns></returns>
		protected override Size GetSize(ref MonoEmbeddableEditorBase.EditorSizeInfo sizeInfo)
		{
			return Size.Empty;
		}
		#endregion GetSize

		#region Create UIElements

		#region GetEmbeddableElement
		/// <summary>
		/// Returns no embeddable element.
		/// </summary>
        public MonoUIElement GetEmbeddableElement(MonoUIElement parentElement,
                                         MonoEmbeddableEditorOwnerBase owner, object ownerContext,
                                         bool includeEditElements, bool reserveSpaceForEditElements,
                                         bool drawOuterBorders, bool isToolTip, MonoUIElement previousElement)
		{
            return null;
		}

        #endregion GetEmbeddableElement
        #region GetEmbeddableElementType
        /// <summary>
        /// returns the UIElement type for the editor being used to display a value
        /// </summary>
        /// <returns></returns>
        public override System.Type GetEmbeddableElementType()
        {
            return typeof(MonoUIElement); ;
        }
		#endregion GetEmbeddableElementType
		#endregion CreateUIElements

		#region IsInputKey

		/// <summary>
		/// No key is treated as an input key.
		/// </summary>
		/// <param name="keyData"></param><returns></returns>
        public override bool IsInputKey(MonoKeys keyData)
		{
			return false;
		}
		#endregion IsInputKey

		#region OnOwnerKeyDown

        protected override void OnOwnerKeyDown(MonoKeyEventArgs e)
        {
		}
		#endregion OnOwnerKeyDown

		#region CalendarEvents

		private void OnCalendarCloseUp(object sender, System.EventArgs e)
		{
			// Both the calendar close-up and form deactivation close the drop-down the same way.
			this.CloseUp();
		}


		private void OnFormDeactivate( object sender, EventArgs e )
		{
			this.CloseUp();
		}


		#endregion CalendarEvents

		#region GetDateFromTextboxText
		/// <summary>
		/// GetEditorValue uses this overload, so the editor value it reports is null.
		/// </summary>
		internal object GetDateFromTextBoxText()
		{
			return null;
		}

		/// <summary>
		/// retrieve the date from the textbox; falls back to the current date
		/// when the text could not be processed.
		/// </summary>
		/// <returns></returns>
		internal object GetDateFromTextBoxText( MonoEmbeddableEditorOwnerBase owner, object ownerContext )
		{
			bool processedText;
			object val;

			// Display text is converted to the editor value through the data filter.
			val = this.GetDataFilteredDestinationValue( MonoConversionDirection.DisplayToEditor, out processedText,
                owner, ownerContext );

			if ( ! processedText )
			{
				// Text that could not be processed becomes the current date and time, not null, so
				// an unreadable entry turns into "now" including the time of day.
				val = DateTime.Now;
			}
			return val;
		}
		#endregion GetDateFromTextboxText 

		#region IEmbeddableTextBoxListener.OnTextChanged
		void IEmbeddableTextBoxListener.OnTextChanged()
		{
		}
		#endregion IEmbeddableTextBoxListener.OnTextChanged

		#region IEmbeddableTextBoxListener.OnLeave
		void IEmbeddableTextBoxListener.OnLeave()
		{
			// Leaving the text box closes an open drop-down; nothing happens when it is closed.
			if ( this.IsDroppedDown )
				this.CloseUp();
		}
		#endregion IEmbeddableTextBoxListener.OnLeave

		#region IEmbeddableTextBoxListener.OnKeyDown
		void IEmbeddableTextBoxListener.OnKeyDown( MonoKeyEventArgs e )
		{
			this.OnOwnerKeyDown( e );
		}
		#endregion IEmbeddableTextBoxListener.OnKeyDown

		#region Clone

        /// <summary>
        /// Creates a copy of this editor with the given default owner.
		/// </summary>
		/// <returns>new cloned editor</returns>
        public MonoEmbeddableEditorBase Clone(MonoEmbeddableEditorOwnerBase defaultOwner)
        {
            // The clone is always non-standalone, whatever this editor was, and InitializeFrom
            // then copies the remaining settings.
            CalendarComboEditor clone = new CalendarComboEditor(this.calendarComboControl, false, defaultOwner);
            clone.InitializeFrom(this);

            return clone;
        }
		#endregion Clone

		#region GetEditorValue
        protected override Object GetEditorValue()
        {
            return GetDateFromTextBoxText();
        }
		#endregion GetEditorValue	

		#region IsDestinationValueValid

        /// <summary>
		/// Returns whether the destination value is valid with respect to the
		/// owner's nullability and its min/max values.
		/// </summary>
		/// <param name="direction">EditorToOwner or OwnerToEditor indicating the direction in which
		/// the conversion is to be done.</param>
		/// <param name="destinationVal"></param>
		/// <param name="owner"></param>
		/// <param name="ownerContext"></param>
		/// <param name="message">This is the reason for why the destinationValue was judged invalid.</param>
		/// <returns>Returns whether the destination val was valid as to the min/max value.</returns>
		protected bool IsDestinationValueValid( MonoConversionDirection direction, object destinationVal,
			MonoEmbeddableEditorOwnerBase owner, object ownerContext, out string message )
		{
			message = string.Empty;

			// Only editor-to-owner values are checked here; the other direction uses the base
			// rules.
			if ( direction != MonoConversionDirection.EditorToOwner )
				return base.IsDestinationValueValid(direction, destinationVal, owner, ownerContext, out message);

            // A string-typed owner with no data filter accepts any value.
            if (DataFilter == null && owner.GetDataType(ownerContext) == typeof(string))
				return true;

            // Null and DBNull pass only if the owner allows null; CalendarComboEmbeddableOwner
            // never does.
            if (null == destinationVal || destinationVal is DBNull)
            {
                return owner.IsNullable(ownerContext);
            }

#region TryCatchOut

			// Range check. If conversion to a bound's type fails, the failure is ignored, and that
			// bound is skipped when the types still differ.
			object minValue = owner.GetMinValue(ownerContext);
			object maxValue = owner.GetMaxValue(ownerContext);

			// Make sure the destinationVal and the min/max are of the same type,
			// otherwise try converting them here to the same type.
			if ( null != minValue && null != destinationVal )
			{
				if ( destinationVal.GetType() != minValue.GetType() )
				{
					// If minValue implements IComparable we will try and convert the destinationVal
					// to the same type, and if that fails we will just have them compared as is.
					if ( minValue is IComparable )
					{
						IFormatProvider provider = null;
						string format = null;
						owner.GetFormatInfo( ownerContext, out format, out provider );
					
						try
						{
							// Converts using the owner's format provider; a null provider means
							// current-culture rules.
							destinationVal = Convert.ChangeType( destinationVal, minValue.GetType(), provider );
						}
						catch (Exception)
						{
						}
					}
				}

				// Make sure the initial type assumptions persisted through the conversion...
				if ( destinationVal.GetType() == minValue.GetType() )
				{
					if ( minValue is IComparable )
					{
						try
						{
							// A positive result means the minimum lies after the value. For
							// example, min 1 Mar and value 28 Feb is rejected, while a value equal
							// to the minimum passes.
							if ( ((IComparable)minValue).CompareTo(destinationVal) > 0 )
								return false;
						}
						catch (Exception)
						{
						}
					}
				}
			}

			// Repeat for max values...
			if ( null != maxValue && null != destinationVal )
			{
				if ( destinationVal.GetType() != maxValue.GetType() )
				{
					// If maxValue implements IComparable we will try and convert the destinationVal
					// to the same type, and if that fails we will just have them compared as is.
					if ( maxValue is IComparable )
					{
						IFormatProvider provider = null;
						string format = null;
						owner.GetFormatInfo( ownerContext, out format, out provider );
					
						try
						{
							destinationVal = Convert.ChangeType( destinationVal, maxValue.GetType(), provider );
						}
						catch (Exception)
						{
						}
					}
				}

				// Make sure the type assumptions persisted through the conversion...
				if ( destinationVal.GetType() == maxValue.GetType() )
				{
					if ( maxValue is IComparable )
					{
						try
						{
							// A negative result means the maximum lies before the value. Equal to
							// the maximum passes, so both bounds are inclusive.
							if ( ((IComparable)maxValue).CompareTo(destinationVal) < 0 )
								return false;
						}
						catch (Exception)
						{
						}
					}
				}
			}
			return true;

			#endregion TryCatchOut
		}

        /// <summary>
        /// Always reports a valid conversion and returns null.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="sourceVal"></param>
        /// <param name="destinationType"></param>
        /// <param name="isValidConversion"></param>
        /// <returns></returns>
        protected object GetAutoConvertedDestinationValue(MonoConversionDirection direction, object sourceVal, Type destinationType,
            out bool isValidConversion, MonoEmbeddableEditorOwnerBase owner, object ownerContext )
        {
            isValidConversion = true;

            return null;
        }

		#endregion IsDestinationValueValid

		#endregion Methods
	}
}
