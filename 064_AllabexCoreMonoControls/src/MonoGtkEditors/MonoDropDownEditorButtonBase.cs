using System;
using Allabex.Core.MonoControls.Shared;
using System.Drawing;
using System.ComponentModel;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// This base holds what all drop-down buttons share: right alignment, the close-up and
	/// before-drop-down events, and the accessibility default action.
	/// </summary>
	public abstract class MonoDropDownEditorButtonBase : MonoEditorButton
	{
		private MonoDefaultableBoolean rightAlignDropDown;

		private MonoEditorButtonEventHandler afterCloseUpDelegate;
		private BeforeEditorButtonDropDownEventHandler beforeDropDownDelegate;

		protected MonoDropDownEditorButtonBase()
		{
		}

		protected MonoDropDownEditorButtonBase( string key ) 
			: base( key )
		{
		}

		/// <summary>
		/// Indicates if the editor button is dropped down.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]  
		public abstract bool IsDroppedDown
		{
			get;
		}

		/// <summary>
		/// Returns a clone of this.
		/// </summary>
		/// <returns></returns>
		public abstract object Clone( );

		/// <summary>
		/// Generates an InstanceDescriptor to use in code generation.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		protected abstract object CreateInstanceDescriptor( ITypeDescriptorContext context );

		/// <summary>
		/// Indicates the drop down should be closed. 
		/// <seealso cref="DropDown"/>
		/// </summary>
		public abstract void CloseUp( );

		/// <summary>
		/// Indicates the drop down should be shown. 
		/// <seealso cref="CloseUp"/>
		/// </summary>
		public abstract void DropDown( );

		/// <summary>
		/// Indicates the drop down should be aligned to the right.
		/// </summary>
		[DefaultValue( MonoDefaultableBoolean.Default )]
		public MonoDefaultableBoolean RightAlignDropDown
		{
			get { return this.rightAlignDropDown; }
			set
			{
				if (value == this.rightAlignDropDown)
					return;

				// An undefined value cast to the enum is rejected, but only after the equality
				// check.
				if(false == Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException( "value", (int)value, typeof(MonoDefaultableBoolean) );

				this.rightAlignDropDown = value;
			}
		}

		/// <summary>
		/// Returns the accessible role
		/// </summary>
		protected MonoAccessibleRole AccessibleRole
		{
            get { return MonoAccessibleRole.ButtonDropDown; }
        }

		/// <summary>
		/// Returns a name that can be used to identify the button as used by the accessibility object support (read-only)
		/// </summary>
		protected internal string UIRoleName
		{
			get
			{
				return "DropDownEditorButton";
			}
		}

		/// <summary>
		/// Event notifying that the editor button list was closed up.
		/// </summary>
		public event MonoEditorButtonEventHandler AfterCloseUp
		{
			// The null branch is equivalent to +=. Removing from an empty list is a no-op.
			add { if (this.afterCloseUpDelegate == null) this.afterCloseUpDelegate = value; else this.afterCloseUpDelegate += value; }
			remove { if (this.afterCloseUpDelegate == null) return; this.afterCloseUpDelegate -= value; }
		}

		/// <summary>
		/// Event fired by the element to allow the drop down button to cancel the drop operation.
		/// </summary>
		public event BeforeEditorButtonDropDownEventHandler BeforeDropDown
		{
			add { if (this.beforeDropDownDelegate == null) this.beforeDropDownDelegate = value; else this.beforeDropDownDelegate += value; }
			remove { if (this.beforeDropDownDelegate == null) return; this.beforeDropDownDelegate -= value; }
		}

		protected string GetDefaultAction( object buttonAccessibleObject )
		{
			return "AccessibleActionDropDown";
		}

		protected internal void InitializeFrom( MonoEditorButtonBase button )
		{
			MonoDropDownEditorButtonBase dropDownEditorButton = button as MonoDropDownEditorButtonBase;

			if ( dropDownEditorButton == null ) return;

			// This copies the field only when the source is also a drop-down button. Other button
			// types leave it unchanged.
			this.rightAlignDropDown = dropDownEditorButton.rightAlignDropDown;
		}

		protected virtual void OnAfterCloseUp( MonoEditorButtonEventArgs e )
		{
			if ( this.afterCloseUpDelegate == null ) return;

			this.afterCloseUpDelegate( this, e );
		}

		protected virtual void OnBeforeDropDown( BeforeEditorButtonDropDownEventArgs e )
		{
			// Handlers may set Cancel on the args. This method does not read it, so it is up to
			// the caller to act on it.
			if ( this.beforeDropDownDelegate == null ) return;

			this.beforeDropDownDelegate( this, e );
		}

		protected Size CalculatePreferredSize(object buttonInfo)
		{
            return Size.Empty;
		}
		
		protected new void DoDefaultAction( object buttonAccessibleObject )
		{
			// This toggles the state, so the default accessible action opens a closed drop-down
			// and closes an open one.
			if ( this.IsDroppedDown )
				this.CloseUp( );
			else
				this.DropDown( );
		}
	}
}
