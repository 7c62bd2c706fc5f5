using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    /// <summary>
    /// Base for embeddable editors that own a left and a right button collection and re-raise
    /// button events with this editor, not the button, as the sender.
    /// </summary>
    public abstract class MonoEmbeddableEditorButtonBase : MonoEmbeddableEditorBase
    {
        private int editorButtonVersion = int.MaxValue; 

        private MonoEditorButtonsCollection buttonsLeft = null;
        private MonoEditorButtonsCollection buttonsRight = null;

        private MonoEditorButtonEventHandler editorButtonClick = null;

		private MonoEditorButtonEventHandler afterEditorButtonCloseUp = null;
		
		private BeforeEditorButtonDropDownEventHandler beforeEditorButtonDropDown = null;

        private SpinButtonClickEventHandler editorSpinButtonClick = null;

        private InitializeCheckStateEventHandler initializeEditorButtonCheckState = null;

        private BeforeCheckStateChangedEventHandler beforeEditorButtonCheckStateChanged = null;
        private MonoEditorButtonEventHandler afterEditorButtonCheckStateChanged = null;
        private MonoEditorButtonEventHandler editorButtonAdded = null;

		#region Properties
		#region Public

		/// <summary>
		/// Buttons at the left edge of the editor.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public MonoEditorButtonsCollection ButtonsLeft
		{
			get
			{
                // Each collection is created on first read, so reading the property alone
                // allocates one. The ShouldSerialize and Reset methods read the field instead, so
                // they never create an empty collection.
                if (this.buttonsLeft == null)
                {
                    this.buttonsLeft = new MonoEditorButtonsCollection();
                    // The Removed, Added and property-change handlers are attached only here, once
                    // per collection instance. OnDispose detaches the property-change handler
                    // before disposing the collection.
                    this.buttonsLeft.Removed += new EventHandler(this.OnEditorButtonItemRemoved);
                    this.buttonsLeft.Added += new EventHandler(this.OnEditorButtonItemAdded);
                    this.buttonsLeft.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

				return this.buttonsLeft;
			}
		}

		/// <summary>
		/// Specifies whether to serialize the left buttons collection.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public bool HasButtonsLeft
		{
			get
			{
				return this.ShouldSerializeButtonsLeft();
			}
		}

		/// <summary>
		/// Display checks go through the virtual internal property so derived editors can supply
		/// another collection. This is true only for a non-null collection holding at least one
		/// button.
		/// </summary>
		internal virtual bool HasButtonsLeftForDisplay
		{
			get
			{
				return null != this.ButtonsLeftInternal && this.ButtonsLeftInternal.Count > 0;
			}
		}

		/// <summary>
		/// Buttons at the right edge of the editor.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public MonoEditorButtonsCollection ButtonsRight
		{
			get
			{
                if (this.buttonsRight == null)
                {
                    this.buttonsRight = new MonoEditorButtonsCollection();
                    this.buttonsRight.Removed += new EventHandler(this.OnEditorButtonItemRemoved);
                    this.buttonsRight.Added += new EventHandler(this.OnEditorButtonItemAdded);
                    this.buttonsRight.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

				return this.buttonsRight;
			}
		}

		/// <summary>
		/// Specifies whether to serialize the right buttons collection.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public bool HasButtonsRight
		{
			get
			{
				return this.ShouldSerializeButtonsRight();
			}
		}

		/// <summary>
		/// Mirrors HasButtonsLeftForDisplay for the right edge, through the overridable
		/// ButtonsRightInternal.
		/// </summary>
		internal virtual bool HasButtonsRightForDisplay
		{
			get
			{
				return null != this.ButtonsRightInternal && this.ButtonsRightInternal.Count > 0;
			}
		}

		/// <summary>
		/// Starts at int.MaxValue and is changed only by BumpEditorButtonVersion.
		/// </summary>
		internal int EditorButtonVersion
		{
			get
			{
				return this.editorButtonVersion;
			}
		}

		/// <summary>
		/// Overridable indirection over ButtonsRight. The display checks read this property, not
		/// the public one.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		internal virtual MonoEditorButtonsCollection ButtonsRightInternal
		{
			get
			{
				return this.ButtonsRight;
			}
		}

		/// <summary>
		/// Overridable indirection over ButtonsLeft, read by HasButtonsLeftForDisplay.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		internal virtual MonoEditorButtonsCollection ButtonsLeftInternal
		{
			get
			{
				return this.ButtonsLeft;
			}
		}

		#endregion // Public
		#endregion // Properties

		#region Base Overrides

		/// <summary>
		/// Occurs when an editor button is clicked and is not a Popup type button.
		/// </summary>
		public event MonoEditorButtonEventHandler EditorButtonClick
		{
            // The first handler is assigned and later ones are combined. Removal is skipped while
            // no handler is attached, so removing from an empty list does nothing.
            add { if (this.editorButtonClick == null) this.editorButtonClick = value; else this.editorButtonClick += value; }
            remove { if (this.editorButtonClick != null) { this.editorButtonClick -= value; } }
		}

		/// <summary>
		///	Occurs when an editor spin button is clicked.
		/// </summary>
		public event SpinButtonClickEventHandler EditorSpinButtonClick
		{
            add { if (this.editorSpinButtonClick == null) this.editorSpinButtonClick = value; else this.editorSpinButtonClick += value; }
            remove { if (this.editorSpinButtonClick != null) { this.editorSpinButtonClick -= value; } }
		}

		/// <summary>
		/// Occurs after an editor button dropdown window has been closed.
		/// </summary>
		/// <remarks>
		/// <p class="body"><b>AfterCloseUp</b> is raised after the closeup event is not canceled.</p>
		/// </remarks>
		public event MonoEditorButtonEventHandler AfterEditorButtonCloseUp
		{
            add { if (this.afterEditorButtonCloseUp == null) this.afterEditorButtonCloseUp = value; else this.afterEditorButtonCloseUp += value; }
            remove { if (this.afterEditorButtonCloseUp != null) { this.afterEditorButtonCloseUp -= value; } }
		}

		/// <summary>
		/// Occurs before an editor button's dropdown window is shown.
		/// </summary>
		public event BeforeEditorButtonDropDownEventHandler BeforeEditorButtonDropDown
		{
            add { if (this.beforeEditorButtonDropDown == null) this.beforeEditorButtonDropDown = value; else this.beforeEditorButtonDropDown += value; }
            remove { if (beforeEditorButtonDropDown != null) { this.beforeEditorButtonDropDown -= value; } }
		}

		/// <summary>
		/// Occurs when editor button's checked state needs to be initialized. This event is invoked when
		/// the associated button's CheckState is set to Indeterminate. Since Indeterminate is not supported
		/// in Editors, in such case, we need to fire an event so the programmer has a chance to initialize
		/// the checked state of the button.
		/// </summary>
		public event InitializeCheckStateEventHandler InitializeEditorButtonCheckState
		{
            add { if (this.initializeEditorButtonCheckState == null) this.initializeEditorButtonCheckState = value; else this.initializeEditorButtonCheckState += value; }
            remove { if (this.initializeEditorButtonCheckState != null) { this.initializeEditorButtonCheckState -= value; } }
		}

		/// <summary>
		/// Provides the opportunity to override the new state of the check state for the available 
		/// check state buttons in the editor.
		/// </summary>
		public event BeforeCheckStateChangedEventHandler BeforeEditorButtonCheckStateChanged
		{
            add { if (this.beforeEditorButtonCheckStateChanged == null) this.beforeEditorButtonCheckStateChanged = value; else this.beforeEditorButtonCheckStateChanged += value; }
            remove { if (this.beforeEditorButtonCheckStateChanged != null) { this.beforeEditorButtonCheckStateChanged -= value; } }
		}

		/// <summary>
		/// Occurs when the check state of an editor button has been changed.
		/// </summary>
		public event MonoEditorButtonEventHandler AfterEditorButtonCheckStateChanged
		{
            add { if (this.afterEditorButtonCheckStateChanged == null) this.afterEditorButtonCheckStateChanged = value; else this.afterEditorButtonCheckStateChanged += value; }
            remove { if (this.afterEditorButtonCheckStateChanged != null) { this.afterEditorButtonCheckStateChanged -= value; } }
		}

        public event MonoEditorButtonEventHandler EditorButtonAdded
        {
            add { if (this.editorButtonAdded == null) this.editorButtonAdded = value; else this.editorButtonAdded += value; }
            remove { if (this.editorButtonAdded != null) { this.editorButtonAdded -= value; } }
        }

		#endregion // Base Overrides

		#region Constructor
		/// <summary>
		/// Default ctor.
		/// </summary>
		protected MonoEmbeddableEditorButtonBase( )
		{
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected MonoEmbeddableEditorButtonBase( object defaultOwner ) : base( defaultOwner )
		{
		}

		#endregion // Constructor

		#region ShouldSerialize, Reset: ButtonsLeft, ButtonsRight

		/// <summary>
		/// Determines if the left buttons collection should be serialized.
		/// </summary>
		/// <returns>True if the left buttons collection should be serialized.</returns>
		protected virtual bool ShouldSerializeButtonsLeft( )
		{
            // A collection that was never created counts as empty and is not serialized.
            if (this.buttonsLeft != null)
                return this.buttonsLeft.Count > 0;
            return false;
		}
		
		/// <summary>
		/// Resets the left buttons collection.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetButtonsLeft( )
		{
            // Resetting a collection that was never created does nothing, rather than allocating
            // one just to clear it.
            if (this.buttonsLeft == null)
                return;

			this.buttonsLeft.Clear( );
		}

		/// <summary>
		/// Determines if the right buttons collection should be serialized.
		/// </summary>
		/// <returns>True if the right buttons collection should be serialized.</returns>
		protected virtual bool ShouldSerializeButtonsRight( )
		{
            if (this.buttonsRight != null)
                return this.buttonsRight.Count > 0;

            return false;
		}
		
		/// <summary>
		/// Resets the right buttons collection.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetButtonsRight( )
		{
            if (this.buttonsRight == null)
                return;

			this.buttonsRight.Clear( );
		}
		#endregion // ShouldSerialize, Reset: ButtonsLeft, ButtonsRight

		#region OnEditorButtonCollectionClearing
		/// <summary>
		/// Runs per-button removal for every button, then bumps the version once for the whole
		/// clear rather than once per button.
		/// </summary>
		private void OnEditorButtonCollectionClearing( object sender, EventArgs e )
		{
			foreach ( MonoEditorButtonBase editorButton in (MonoEditorButtonsCollection)sender )
				this.EditorButtonRemoved( editorButton );

			this.BumpEditorButtonVersion( );
		}

		private void EditorButtonRemoved( MonoEditorButtonBase editorButton )
		{

		}
		#endregion // OnEditorButtonCollectionClearing

		#region OnEditorButton{Item|Collection}{Added|Removed}
		private void OnEditorButtonItemRemoved( object sender, EventArgs e )
		{
		}

		private void OnEditorButtonItemAdded( object sender, EventArgs e )
		{
		}
		#endregion // OnEditorButton{Item|Collection}{Added|Removed}

		#region CalculateButtonExtent

		/// <summary>
		/// Calculates the extent of the editor buttons.
		/// </summary>
		/// <returns>Always 0.</returns>
        protected internal int CalculateButtonExtent(MonoEmbeddableEditorOwnerBase owner, object ownerContext)
		{
			int extent = 0;

			return extent;
		}
		#endregion // CalculateButtonExtent

		#region OnDispose

		/// <summary>
		/// Each collection is unsubscribed before it is disposed, so it no longer calls back into
		/// this editor. The field is then nulled, so a later getter builds a fresh collection
		/// instead of returning a disposed one.
		/// </summary>
		protected override void OnDispose( )
		{
            if (this.buttonsLeft != null)
            {
                this.buttonsLeft.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.buttonsLeft.Dispose();
                this.buttonsLeft = null;
            }

            if (this.buttonsRight != null)
            {
                this.buttonsRight.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.buttonsRight.Dispose();
                this.buttonsRight = null;
            }

			// The base class is disposed last, after both button collections are released.
			base.OnDispose( );
		}
		#endregion // OnDispose

		#region OnSubObjectPropChanged

		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			base.OnSubObjectPropChanged( propChange );
		}
		#endregion // OnSubObjectPropChanged

		#region Internal event handlers

		/// <summary>
		/// These private handlers forward to the protected virtual raisers, so derived classes
		/// extend behaviour by overriding the On methods rather than by subscribing.
		/// </summary>
		private void internalInitEditorButtonCheckState( object sender, InitializeCheckStateEventArgs e )
		{
			this.OnInitializeEditorButtonCheckState( e );
		}

		private void internalEditorButtonClick( object sender, MonoEditorButtonEventArgs e )
		{
			this.OnEditorButtonClick( e );
		}

		private void internalEditorButtonDropDown( object sender, BeforeEditorButtonDropDownEventArgs e )
		{
			this.OnBeforeEditorButtonDropDown( e );
		}

		private void internalEditorButtonAfterCloseUp( object sender, MonoEditorButtonEventArgs e )
		{
			this.OnAfterEditorButtonCloseUp( e );
		}

		private void internalEditorButtonSpinClick( object sender, SpinButtonClickEventArgs e )
		{
			this.OnEditorSpinButtonClick( e );
		}

		private void internalBeforeCheckStateChanged( object sender, BeforeCheckStateChangedEventArgs e )
		{
			this.OnBeforeEditorButtonCheckStateChanged( e );
		}

		private void internalAfterCheckStateChanged( object sender, MonoEditorButtonEventArgs e )
		{
			this.OnAfterEditorButtonCheckStateChanged( e );
		}
		#endregion // Internal event handlers

		#region BumpEditorButtonVersion

		private void BumpEditorButtonVersion( )
		{
			if ( this.editorButtonVersion == int.MaxValue )
				this.editorButtonVersion = int.MinValue;
			else
				this.editorButtonVersion++;
		}
		#endregion // BumpEditorButtonVersion

		#region Event raisers

		/// <summary>
		/// Every raiser checks for a null delegate, so raising with no subscribers is a no-op.
		/// Handlers receive this editor as the sender.
		/// </summary>
		protected virtual void OnBeforeEditorButtonCheckStateChanged( BeforeCheckStateChangedEventArgs e )
		{
			if ( this.beforeEditorButtonCheckStateChanged != null )
				this.beforeEditorButtonCheckStateChanged( this, e );
		}

		protected virtual void OnAfterEditorButtonCheckStateChanged( MonoEditorButtonEventArgs e )
		{
			if ( this.afterEditorButtonCheckStateChanged != null )
				this.afterEditorButtonCheckStateChanged( this, e );
		}

		protected virtual void OnEditorButtonClick( MonoEditorButtonEventArgs e )
		{
			if ( this.editorButtonClick != null )
				this.editorButtonClick( this, e );
		}

		protected virtual void OnInitializeEditorButtonCheckState( InitializeCheckStateEventArgs e )
		{
			if ( this.initializeEditorButtonCheckState != null )
				this.initializeEditorButtonCheckState( this, e );
		}

		protected virtual void OnEditorSpinButtonClick( SpinButtonClickEventArgs e )
		{
			if ( this.editorSpinButtonClick != null )
				this.editorSpinButtonClick( this, e );
		}

		protected virtual void OnBeforeEditorButtonDropDown( BeforeEditorButtonDropDownEventArgs e )
		{
			if ( this.beforeEditorButtonDropDown != null )
				this.beforeEditorButtonDropDown( this, e );
		}

		protected virtual void OnAfterEditorButtonCloseUp( MonoEditorButtonEventArgs e )
		{
			if ( this.afterEditorButtonCloseUp != null )
				this.afterEditorButtonCloseUp( this, e );
		}

		/// <summary>
		/// Internal, so only code in this assembly can raise EditorButtonAdded.
		/// </summary>
		internal virtual void OnEditorButtonAdded( MonoEditorButtonEventArgs e )
		{
			if ( this.editorButtonAdded != null )
				this.editorButtonAdded( this, e );
		}
		#endregion // Event raisers

		#region CreateAccessibilityInstance

		/// <summary>
		/// Creates an object that represents an accessibility wrapper.
		/// </summary>
		/// <param name="parent">The parent of the embeddable editor.</param>
		/// <param name="owner">The embeddable editor owner.</param>
		/// <param name="ownerContext">The context of the owner.</param>
		/// <returns>Always null.</returns>
		public override object CreateAccessibilityInstance( object parent,
													object owner,
													object ownerContext )
		{
            return null;
		}
		#endregion // CreateAccessibilityInstance

		/// <summary>
		/// Accessibility default implementation for editors that support buttons.
		/// e.g. TextEditor, MaskedEditor etc... derived classes can take this base implementation and
		/// add additional logic per the derived editor's functionality.
		/// </summary>
		protected class EditorWithButtonsAccessibleObject 
		{
			protected int ButtonLeftCount
			{
				get
				{
					return 0;
				}
			}

			protected int ButtonRightCount
			{
				get
				{
					return 0;
				}
			}

			#region Constructor

			public EditorWithButtonsAccessibleObject(object parent, 
                MonoEmbeddableEditorButtonBase editor,
                MonoEmbeddableEditorOwnerBase owner, 
                object ownerContext)
			{
			}

			#endregion
			
			#region GetEditorButtonLeft
			protected object GetEditorButtonLeft(int index)
			{
				return this.GetEditorButton(index);
			}
			#endregion GetEditorButtonLeft

			#region GetEditorButtonRight
			/// <summary>
			/// Right buttons are indexed after all left buttons. With 2 left buttons, right index 0
			/// maps to combined index 2.
			/// </summary>
			protected object GetEditorButtonRight(int index)
			{
				return this.GetEditorButton(this.ButtonLeftCount + index);
			}
			#endregion GetEditorButtonRight

			#region GetEditorButton
			private object GetEditorButton(int index)
			{
				return null;
			}
			#endregion GetEditorButton

			#region GetChildUIElement
			protected internal MonoUIElement GetChildUIElement(object child)
			{
				return null;
			}
			#endregion GetChildUIElement
        }
    }
}
