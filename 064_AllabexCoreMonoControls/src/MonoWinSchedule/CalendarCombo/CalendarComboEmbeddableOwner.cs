using System;
using System.ComponentModel;
using System.Drawing;


namespace Allabex.Core.MonoControls.MonoWinSchedule.CalendarCombo
{
	/// <summary>
    /// The embeddable editor owner used by the calendar combo control for its <see cref="CalendarComboEditor"/>.
	/// </summary>
	public class CalendarComboEmbeddableOwner :  MonoEmbeddableEditorOwnerBase
	{
		#region Private Vars

		protected MonoCalendarCombo control;
		protected CalendarComboEditor embeddableEditor;

		#endregion Private Vars

		#region Properties

		/// <summary>
		/// The DesignMode property 
		/// </summary>
		public override bool DesignMode 
		{ 
			get
			{
                return false;
			}
		}
		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
        /// <param name="control">The control this CalendarComboEmbeddableOwner is to be hooked up to.</param>
        public CalendarComboEmbeddableOwner(MonoCalendarCombo control)
		{
			// Checked here so every other member can use the control without null checks. The
			// message is a resource key, not display text.
			if( control == null )
                throw new ArgumentException("LE_V2_Exception_133");

			this.control = control;
			// Taken once through an as-cast, so it is null if the control's editor is not yet a
			// CalendarComboEditor. GetEditor instead reads control.Editor on every call.
			this.embeddableEditor = this.control.Editor as CalendarComboEditor;
		}
		#endregion Constructors

		#region GetValue
		/// <summary>
		/// Returns the value of the control.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns>An Object as the value to be displayed</returns>
		public override object GetValue( object ownerContext )
		{
			return this.control.Value;
		}
		#endregion GetValue

		#region IsEnabled
		/// <summary>
		/// Returns whether the control is enabled.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override bool IsEnabled( object ownerContext )
		{
			return this.control.Enabled;
		}
		#endregion IsEnabled

		#region GetDataType
		/// <summary>
		/// returns typeof(object).
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override Type GetDataType(object ownerContext)
		{
			// Always object, so the editor's shortcut that accepts any value for string owners
			// never applies here.
			return typeof( System.Object );
		}
		#endregion GetDataType

		#region GetControl
		/// <summary>
		/// returns the calendar combo control.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override MonoControl GetControl(object ownerContext)
		{
			return this.control;
		}
		#endregion GetControl

		#region GetFormatInfo
		/// <summary>
		/// Returns the currently set format string/
		/// provider object used by the editor to create the edit/display strings.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <param name="format"></param>
        /// <param name="provider"></param>
        public override void GetFormatInfo(object ownerContext, out string format, out IFormatProvider provider)
		{
			format = this.control.Format;
			// The provider is always null, so Convert.ChangeType in range validation uses the
			// current culture.
			provider = null;
		}
		#endregion GetFormatInfo

		#region IsNullable

		/// <summary>
		/// The value of the editor cannot be null.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override bool IsNullable( object ownerContext )
		{
			// Not nullable: a null or DBNull value from the editor fails validation.
			return false;
		}

		#endregion // IsNullable
		#region GetNullText

		/// <summary>
		/// Provides an empty string as the null text.
		/// </summary>
		/// <param name="ownerContext">Context object</param>
		/// <param name="nullText">to be updated to the null text.</param>
		/// <returns></returns>
		public override bool GetNullText( object ownerContext, out string nullText )
		{
			// Reports that null text exists and that it is empty.
			nullText = string.Empty;
			return true;
		}

		#endregion // GetNullText

		#region ResolveAppearance

		/// <summary>
		/// Resolves no appearance properties.
		/// </summary>
		/// <returns>False, since no properties are set.</returns>
		public override bool ResolveAppearance( object ownerContext, ref MonoAppearanceData appearance,
            ref MonoAppearancePropFlags requestedProps, MonoEmbeddableEditorArea area, bool hotTracking, string customArea )
		{
		    return false;
		}
		#endregion // ResolveAppearance

		#region ShouldDrawFocus

		/// <summary>
		/// The focus rect is not drawn for the embedded editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override bool ShouldDrawFocus( object ownerContext )
		{
			return false;
		}

		#endregion // ShouldDrawFocus

		#region GetEditorElement

		/// <summary>
        /// Returns no editor element.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override object GetEditorElement(object ownerContext)
		{
            return null;
		}
		#endregion GetEditorElement

		#region GetMaxValue
		/// <summary>
		/// Returns the maximum date of the control's calendar info.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override object GetMaxValue(object ownerContext)
		{
            // Upper bound used by the editor's range validation; a date equal to it is accepted.
            return this.control.CalendarInfo.MaxDate;
		}
		#endregion GetMaxValue

		#region GetMinValue
		/// <summary>
        /// Returns the minimum date of the control's calendar info.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override object GetMinValue(object ownerContext)
		{
            // Lower bound used by the editor's range validation; a date equal to it is accepted.
            return this.control.CalendarInfo.MinDate;
		}
		#endregion GetMinValue

		#region IsReadOnly

		/// <summary>
		/// The editor is never read-only.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override bool IsReadOnly(object ownerContext)
		{
			return false;
		}

		#endregion IsReadOnly

		#region GetBorderStyle

		/// <summary>
        /// Provides the default border style.
        /// </summary>
        /// <param name="ownerContext"></param>
        /// <param name="borderStyle"></param>
        /// <returns></returns>
        public override bool GetBorderStyle(object ownerContext,
            out MonoUIElementBorderStyle borderStyle)
		{
            borderStyle = MonoUIElementBorderStyle.Default;
			
            return true;
		}
		#endregion GetBorderStyle

		#region GetDropDownListOffset

		/// <summary>
		/// Returns the amount by which the position of the dropDownList attached to the editor
		/// is offset. Always an empty size.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override Size GetDropDownListOffset(object ownerContext)
		{
			return Size.Empty;
		}
		#endregion GetDropDownListOffset

		#region GetDisplayStyle
		/// <summary>
		/// Returns the default display style.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override MonoEmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
		{
			return MonoEmbeddableElementDisplayStyle.Default;       
		}
		#endregion GetDisplayStyle

		#region DrawAsActive
		/// <summary>
        /// Returns Default.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override MonoDefaultableBoolean DrawAsActive(object ownerContext)
		{
			return MonoDefaultableBoolean.Default;
		}
		#endregion DrawAsActive

		#region EnterEditModeOnClick

		/// <summary>
		/// The editor always enters edit mode on click.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override bool EnterEditModeOnClick(object ownerContext)
		{
			return true;
		}
		#endregion EnterEditModeOnClick

		#region GetButtonStyle
		/// <summary>
        /// Provides the button style resolved by the control.
		/// </summary>
        /// <param name="ownerContext"></param>
        /// <param name="buttonStyle"></param>
        /// <returns></returns>
        public override bool GetButtonStyle(object ownerContext,
            out MonoUIElementButtonStyle buttonStyle)
		{
            // Returns true only when the control resolves a style other than Default; otherwise
            // the caller keeps its own style.
            buttonStyle = this.control.GetResolvedButtonStyle(MonoUIElementButtonStyle.Default, null);
			return (buttonStyle != MonoUIElementButtonStyle.Default);
		}
		#endregion GetButtonStyle

		#region GetEditor

		/// <summary>
		/// Returns the editor of the calendar combo control.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override MonoEmbeddableEditorBase GetEditor( object ownerContext )
		{
			return this.control.Editor;
		}
		#endregion GetEditor

        #region GetExternalContext

        /// <summary>
        /// Returns the calendar combo control as the external context.
        /// </summary>
        public override object GetExternalContext(object ownerContext)
        {
            return this.control;
        }

		#endregion GetExternalContext
    }
}
