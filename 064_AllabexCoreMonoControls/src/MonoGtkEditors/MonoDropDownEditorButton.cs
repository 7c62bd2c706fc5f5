/*
 * Implements a drop-down editor button that shows a hosted control rather than a list. Setting
 * Control hides that control; DropDown marks the button open, records the control-to-button pair
 * in a table shared by all instances and optionally focuses the control, while CloseUp and
 * OnDispose clear the flag and the entry. FromControl looks a button up from that table. The rest
 * holds the resize-handle style and appearance, a preferred size with designer
 * Reset/ShouldSerialize pairs, cloning, and resize events forwarded from the handle-owner
 * interface.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoDropDownEditorButton : MonoDropDownEditorButtonBase, IMonoDropDownResizeHandleOwner
    {
        private MonoControl control;
        private bool isDroppedDown;
        private bool autoFocus = true;
        /// <summary>
        /// Static and shared by every instance: maps each dropped-down control to the button that
        /// dropped it; reach it through DropDownList so it gets created.
        /// </summary>
        private static Dictionary<MonoControl, MonoDropDownEditorButton> dropDownTable;

        private MonoDropDownResizeHandleStyle _DropDownResizeHandleStyle;

        private MonoAppearanceHolder dropdownResizeHandleAppearanceHolder;

        private Size preferredDropDownSize;

        public event EventHandler BeforeDropDownResizeStart;
        public event EventHandler AfterDropDownResize;

        public MonoDropDownEditorButton()
        {
        }

        public MonoDropDownEditorButton(string key) : base(key)
        {
        }

        [TypeConverter(typeof(DropDownEditorButtonControlConverter))]
        [DefaultValue(null)]
        public MonoControl Control
        {
            get
            {
                return this.control;
            }
            set
            {
                if (this.control == value)
                    return;
                // Refused while open because CloseUp removes the table entry keyed by this
                // control; swapping it would leave the old entry behind.
                if (this.isDroppedDown)
                    throw new InvalidOperationException("The 'Control' property cannot be changed while the control is dropped down.");
                this.control = value;
                // A newly assigned control starts hidden; HideControl ignores a null value.
                HideControl(Control);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool IsDroppedDown
        {
            get
            {
                return this.isDroppedDown;
            }
        }

        [DefaultValue(true)]
        public bool AutoFocus
        {
            get
            {
                return this.autoFocus;
            }
            set
            {
                this.autoFocus = value;
            }
        }

        public MonoDropDownResizeHandleStyle DropDownResizeHandleStyle
        {
            get { return _DropDownResizeHandleStyle; }
            set
            {
                if (_DropDownResizeHandleStyle == value)
                    return;

                // Rejects numeric values outside the enum's defined members.
                if (!Enum.IsDefined(typeof(MonoDropDownResizeHandleStyle), value))
                    throw new InvalidEnumArgumentException("DropDownResizeHandleStyle", (int)value, typeof(MonoDropDownResizeHandleStyle));

                _DropDownResizeHandleStyle = value;
            }
        }

        [Browsable(false)]
        public MonoDropDownResizeHandleStyle DropDownResizeHandleStyleResolved
        {
            // Always reports Default, whatever DropDownResizeHandleStyle holds.
            get { return MonoDropDownResizeHandleStyle.Default; }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase DropDownResizeHandleAppearance
		{
			get 
			{ 
				// The holder is created lazily on first access and subscribed so changes to the
				// appearance bubble up through SubObjectPropChangeHandler.
				if ( this.dropdownResizeHandleAppearanceHolder == null )
				{ 
					this.dropdownResizeHandleAppearanceHolder = new MonoAppearanceHolder();
					this.dropdownResizeHandleAppearanceHolder.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				return this.dropdownResizeHandleAppearanceHolder.Appearance; 
			}
			set 
			{ 
				if( this.dropdownResizeHandleAppearanceHolder == null )
				{
					this.dropdownResizeHandleAppearanceHolder = new MonoAppearanceHolder();
					this.dropdownResizeHandleAppearanceHolder.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.dropdownResizeHandleAppearanceHolder.Appearance = value; 
			}
		}

		[Browsable(false)]
		public bool HasDropdownResizeHandleAppearance
		{
			get 
			{
				// False until the holder exists and actually holds an appearance, so reading this
				// never creates one.
				return this.dropdownResizeHandleAppearanceHolder != null && this.dropdownResizeHandleAppearanceHolder.HasAppearance;
			}
		}

		public Size PreferredDropDownSize
		{
			get { return this.preferredDropDownSize; }
			set
			{
				if (this.preferredDropDownSize == value)
					return;

				this.preferredDropDownSize = value;
			}
		}

		private static Dictionary<MonoControl, MonoDropDownEditorButton> DropDownList
		{
			get
			{
				if (dropDownTable == null)
					dropDownTable = new Dictionary<MonoControl, MonoDropDownEditorButton>(4);
				return dropDownTable;
			} 
		}

		/// <summary>
		/// The Reset and ShouldSerialize pairs follow the component-model naming convention
		/// designers use to decide what to persist and how to restore defaults.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDropDownResizeHandleStyle() 
		{ 
			this.DropDownResizeHandleStyle = MonoDropDownResizeHandleStyle.Default; 
		}

		protected bool ShouldSerializeDropDownResizeHandleStyle() 
		{ 
			return this._DropDownResizeHandleStyle != MonoDropDownResizeHandleStyle.Default; 
		}
    
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDropDownResizeHandleAppearance()
		{
			// Nothing to reset when no appearance was ever created.
			if ( false == this.HasDropdownResizeHandleAppearance ) return;

			this.dropdownResizeHandleAppearanceHolder.Reset( );
		}

		protected bool ShouldSerializeDropDownResizeHandleAppearance()
		{ 
			// Always false, so the resize-handle appearance is not persisted.
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPreferredDropDownSize()
		{
			this.PreferredDropDownSize = Size.Empty;
		}

		protected bool ShouldSerializePreferredDropDownSize()
		{
			// Only a non-empty size is persisted; ResetPreferredDropDownSize returns it to
			// Size.Empty.
			return this.preferredDropDownSize != Size.Empty;
		}

public override object Clone()
		{
			// The copy starts closed, since InitializeFrom does not carry isDroppedDown over.
			MonoDropDownEditorButton dropDownEditorButton = new MonoDropDownEditorButton();
			dropDownEditorButton.InitializeFrom( this );

			return dropDownEditorButton;
		}

		protected internal void InitializeFrom( MonoEditorButtonBase button )
		{
			// The base copy runs first, then the drop-down fields; for a button of another type
			// only the base part is copied.
			base.InitializeFrom( button );

			MonoDropDownEditorButton dropDownEditorButton = button as MonoDropDownEditorButton;
			
			if ( dropDownEditorButton == null ) return;

			// Copies the reference directly, bypassing the Control setter, so source and copy
			// share one control and it is not hidden again.
			this.control = dropDownEditorButton.control;
			this._DropDownResizeHandleStyle = dropDownEditorButton.DropDownResizeHandleStyle;

			// Mirrors the source: copy its appearance into a lazily created holder, or reset an
			// existing one when the source has none.
			if ( dropDownEditorButton.HasDropdownResizeHandleAppearance )
			{ 
				if ( this.dropdownResizeHandleAppearanceHolder == null )
				{
					this.dropdownResizeHandleAppearanceHolder = new MonoAppearanceHolder();
					this.dropdownResizeHandleAppearanceHolder.SubObjectPropChanged += new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.dropdownResizeHandleAppearanceHolder.InitializeFrom( dropDownEditorButton.dropdownResizeHandleAppearanceHolder );
			}		
			else
				this.ResetDropDownResizeHandleAppearance();

		}

		protected override object CreateInstanceDescriptor(ITypeDescriptorContext context)
		{
			return null;
		}

		public override void CloseUp()
		{
			if (!isDroppedDown)
				return;
			// CloseUp clears the flag and removes this button's table entry. The control stays
			// visible.
			this.isDroppedDown = false;
			DropDownList.Remove(control);
		}

		internal void InitEditorElement(object editorElement)
		{
		}

		public override void DropDown()
		{
			// Opening twice or without a control does nothing.
			if (isDroppedDown || Control == null)
				return;

			this.isDroppedDown = !(Control == null);
			if (!isDroppedDown)
				return;

			// Dictionary.Add throws if this control is already registered, so one control can be
			// dropped down by only one button at a time.
			AddToDropDownList(this, control);

			// Focus is given only when AutoFocus is true, its default.
			if (this.autoFocus)
				Control.Focus();
		}

		private static void AddToDropDownList(MonoDropDownEditorButton button, MonoControl droppedDownControl)
		{
			DropDownList.Add(droppedDownControl, button);
		}

		public static MonoDropDownEditorButton FromControl(MonoControl control)
		{
			// Returns null without creating the table when nothing has ever dropped down or every
			// button has closed up.
			if (dropDownTable == null || DropDownList.Count == 0)
				return null;
			// Linear scan of the keys for the given control; for example, a control currently
			// dropped down by button B yields B, and any other control yields null.
			return DropDownList.Keys.Where(control1 => control == control1).Select(control1 => DropDownList[control1]).FirstOrDefault();
		} 
		private static void HideControl(MonoControl control)
		{
			if (control == null)
				return;
			// Sets Visible through the type descriptor's property when one exists, with a direct
			// assignment as the fallback.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(control);
			PropertyDescriptor propertyDescriptor = properties["Visible"];
			if (propertyDescriptor != null)
				propertyDescriptor.SetValue(control, false);
			else
				control.Visible = false;
		}

		protected override void OnDispose()
		{
			// Closing first removes this button's entry from the shared table so it is not left
			// pointing at a disposed button.
			if ( this.isDroppedDown )
				this.CloseUp( );
			if ( this.dropdownResizeHandleAppearanceHolder != null )
			{
				// Unsubscribing before dropping the holder stops appearance changes from reaching
				// this button.
				this.dropdownResizeHandleAppearanceHolder.SubObjectPropChanged -= new MonoPropChangeEventHandler(this.SubObjectPropChangeHandler);
				this.dropdownResizeHandleAppearanceHolder = null;
			}
			base.OnDispose( );
		}

		#region IDropDownResizeHandleOwner Members

		void IMonoDropDownResizeHandleOwner.ResolveDropDownResizeHandleAppearance(ref MonoAppearanceData appearanceData, ref MonoAppearancePropFlags appearancePropFlags)
		{
			// this shouldn't be called since resolving appearance associated with the editor button isn't supported.
		}

		void IMonoDropDownResizeHandleOwner.FireBeforeDropDownResizeStart()
		{
			// Both Fire methods route through protected virtual On methods with EventArgs.Empty,
			// so subclasses can intercept before handlers run.
			this.OnBeforeDropDownResizeStart( EventArgs.Empty );
		}

		protected virtual void OnBeforeDropDownResizeStart(EventArgs e)
		{
			if (null != this.BeforeDropDownResizeStart)
			{
				this.BeforeDropDownResizeStart(this, e);
			}
		}

		void IMonoDropDownResizeHandleOwner.FireAfterDropDownResize()
		{
			this.OnAfterDropDownResize( EventArgs.Empty );
		}

		protected virtual void OnAfterDropDownResize(EventArgs e)
		{
			if (null != this.AfterDropDownResize)
			{
				this.AfterDropDownResize(this, e);
			}
		}
		#endregion //IDropDownResizeHandleOwner Members
		#region DropDownEditorButtonControlConverter Class
        public class DropDownEditorButtonControlConverter : ReferenceConverter
        {
            public DropDownEditorButtonControlConverter(Type type)
                : base(type)
            {
            }

            /// <summary>
            /// Null is allowed (no control); otherwise the value must be a MonoControl that is not
            /// a MonoForm, and a type descriptor context must be present.
            /// </summary>
            protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
            {
                if (value == null)
                    return true;
                MonoControl control = value as MonoControl;
                return control != null && !(control is MonoForm) && context != null;
            } 
        }
		#endregion // DropDownEditorButtonControlConverter Class

	}
}
