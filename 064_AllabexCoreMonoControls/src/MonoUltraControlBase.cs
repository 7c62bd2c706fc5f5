using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	#region MonoUltraControlBase
	/// <summary>
	/// <para>Abstract base class for all Trident controls.</para>
	/// <para>This class exposes a set of common methods and properties used to work with the Trident UI elements.</para>
	/// </summary>
	public abstract class MonoUltraControlBase : MonoControl, IMonoUltraControl
	{
		#region Private/Internal Members
		/// <summary>
		/// Sentinel stored in the resolved byte fields to mean "not resolved yet". The resolved
		/// getters work the value out on their next read; it reads as true only when its byte is 1.
		/// </summary>
		internal const Byte ResolvedValueUnset = 255;
		/// <summary>
		/// Control style flag for optimized double buffering, kept as a named constant so the style
		/// can be referred to in one place.
		/// </summary>
		internal const MonoControlStyles DoubleBufferControlStyle = MonoControlStyles.OptimizedDoubleBuffer;

		// Note: Most properties stored here are defaultable properties. In these cases
		// we store the value as can be exposed through the Designer, and provide an internal
		// resolved value as well which is created in the format required by the UI element.
		#region UseOSThemes
		private MonoDefaultableBoolean m_useOsThemes;
		/// <summary>
		/// Cached form of UseOsThemes. It starts unset and is reset to the sentinel whenever
		/// UseOsThemes changes or the app style changes.
		/// </summary>
		private byte m_useOsThemesResolved = ResolvedValueUnset;
		#endregion //UseOSThemes

		#region UseFlatMode
		private MonoDefaultableBoolean m_useFlatMode;
		/// <summary>
		/// Cached form of UseFlatMode. It follows the same reset rules as the OS themes cache.
		/// </summary>
		private byte m_useFlatModeResolved = ResolvedValueUnset;
		#endregion

        /// <summary>
        /// AlphaBlendEnabled and AlphaBlendMode are kept in step by the AlphaBlendEnabled setter:
        /// true maps to Optimized and false to Disabled. Setting AlphaBlendMode directly does not
        /// touch this flag.
        /// </summary>
        private bool m_alphaBlendEnabled = true;
        private MonoAlphaBlendMode m_alphaBlendMode = MonoAlphaBlendMode.Optimized;

		/// <summary>
		/// While true, the Invalidate and Update hiding members of this class return without doing
		/// anything. BeginUpdate sets the flag and EndUpdate clears it.
		/// </summary>
		private bool m_updating;
		private bool m_designerChangeNotificationsDisabled;
		/// <summary>
		/// Records that a change notification arrived while notifications were disabled, so that
		/// re-enabling them can replay a single notification.
		/// </summary>
		private bool m_designerChangeNotificationSuppressed;

		/// <summary>
		/// Created on first access through EventsOptimized and left null until then.
		/// InitializeDataRepeaterClone relies on the null check to skip copying when no handler was
		/// ever stored.
		/// </summary>
		private EventHandlerDictionary m_eventsOptimized;

		private bool m_ignoreRefresh;

		private MonoComponentRole m_componentRole;
		#endregion //Private/Internal Members

		#region Abstract Methods/Properties
		/// <summary>
		/// Derived controls supply the root UI element that this base exposes.
		/// </summary>
		protected abstract object ControlUIElement { get; }
		#endregion //Abstract Methods/Properties

		#region Protected/Internal Methods

        #region ScrollControl
        /// <summary>
        /// Scrolls the control's contents without invalidating the entire control area
        /// </summary>
        /// <param name="xAmount"></param>
        /// <param name="yAmount"></param>
        /// <param name="scrollRect"></param>
        /// <param name="clipRect"></param>
        /// <param name="updateRect"></param>
        /// <param name="eraseBackground"></param>
        /// <param name="invalidate"></param>
        /// <param name="scrollChildren"></param>
        /// <param name="smoothScrollAmount"></param>
        /// <returns></returns>
        protected int ScrollControl(int xAmount, int yAmount,
            Rectangle scrollRect, Rectangle clipRect, ref Rectangle updateRect, bool eraseBackground,
            bool invalidate, bool scrollChildren, short smoothScrollAmount)
        {
            try
            {
                // Always returns 2, and no scrolling is done here.
                return 2;
            }
            catch
            {
                scrollRect.Inflate(Math.Abs(xAmount), Math.Abs(yAmount));
                this.Invalidate();
                return 2;
            }
        }
        #endregion

        #region BeginUpdate/EndUpdate/Invalidate/Update

        /// <summary>
		/// Prepares the <see cref="MonoUltraControlBase"/> to be updated.
		/// </summary>
		/// <remarks>
		/// <p class="body">Invoking this method will prevent the control from being updated whenever <see cref="MonoControl.Invalidate()"/> <see cref="MonoControl.Update()"/> is invoked. The <see cref="EndUpdate()"/> method should be used to re-enable updating the control.</p>
		/// </remarks>
		public virtual void BeginUpdate()
		{
            // Nesting is not counted: a single EndUpdate clears the flag no matter how many
            // BeginUpdate calls came before it.
            m_updating = true;
		}
		/// <summary>
		/// Allows the <see cref="MonoUltraControlBase"/> to be updated after a call to <see cref="BeginUpdate()"/>
		/// </summary>
		/// <remarks>
		/// <p class="body">Invoking this method will cause an immediate call to <see cref="MonoControl.Invalidate()"/>.</p>
		/// </remarks>
		public void EndUpdate()
		{
			// Same as EndUpdate(true): the control is redrawn once updating stops.
			EndUpdate( true );
		}

		/// <summary>
		/// Allows the <see cref="MonoUltraControlBase"/> to be updated after a call to <see cref="BeginUpdate()"/>
		/// </summary>
		/// <remarks>
		/// <p class="body">Invoking this method will cause an immediate call to <see cref="MonoControl.Invalidate()"/> if the 
		/// <paramref name="invalidate"/> parameter is <b>true</b>.</p>
		/// </remarks>
		public virtual void EndUpdate( bool invalidate )
		{
            // Cleared before the invalidate below, because Invalidate returns early while
            // IsUpdating is still true.
            m_updating = false;

            // A control without a handle has nothing on screen to redraw, so the invalidate is
            // skipped.
            if (!invalidate || !this.IsHandleCreated)
                return;

            this.Invalidate();
		}
		/// <summary>
		/// Invalidates the entire surface of the control and causes the control to be redrawn.
		/// </summary>
		public new void Invalidate()
		{
			// This hides the base method rather than overriding it. Calls made through a
			// MonoControl reference reach base.Invalidate and ignore IsUpdating.
			if ( this.IsUpdating )
				return;
			
			base.Invalidate();
		}

        /// <summary>
        /// Redraws the invalidated areas of the control
        /// </summary>
        public new void Update()
        {
			// Like Invalidate, this hides the base method, so the IsUpdating check only applies
			// when the call is made through this type.
			if ( this.IsUpdating )
				return;

            base.Update();
        }

        /// <summary>
        /// Updates the given control, skipping controls of this type that are currently updating.
        /// </summary>
        /// <param name="control">MonoControl with which to to call Update()</param>
        internal static void UpdateHelper( MonoControl control )
        {
            if ( null == control )
                return;

            // Casting first lets an updating control of this type suppress its paint, while other
            // controls always get a plain Update.
            MonoUltraControlBase ultraControl = control as MonoUltraControlBase;

            if ( null != ultraControl )
            {
                // Suppress paint in the nested control...
                //
                if ( ultraControl.IsUpdating )
                    return;

                // The call goes through the hiding Update member of this class, which repeats the
                // IsUpdating check.
                ultraControl.Update();
            }
            else
			{
                control.Update();
			}
        }

		/// <summary>
		/// Returns the IsUpdating state of the given control if it is of this type.
		/// </summary>
		/// <param name="control">Control we are simulating the IsUpdating property on</param>
		/// <returns>True if control is updating</returns>
		internal static bool IsUpdatingHelper( MonoControl control )
		{
			// Controls of any other type are treated as never updating.
			if ( !(control is MonoUltraControlBase) )
				return false;
			return ((MonoUltraControlBase)control).IsUpdating;
		}
		#endregion //BeginUpdate/EndUpdate/Invalidate/Update

		#region GetSelectionManager

		/// <summary>
		/// Determines if an object implements the IMonoSelectionManager interface.
		/// </summary>
		/// <returns>The IMonoSelectionManager interface.</returns>
		protected virtual IMonoSelectionManager GetSelectionManager()
		{
			// Returns this control only when it implements the interface itself, otherwise null.
			// Derived classes may override this to supply a separate manager.
			if ( this is IMonoSelectionManager )
				return (IMonoSelectionManager)this;
			else
				return null;
		}

		#endregion GetSelectionManager

		#region IUltraControl

		IMonoSelectionManager IMonoUltraControl.SelectionManager
		{
			get { return this.GetSelectionManager(); }
		}

		bool IMonoUltraControl.IsFlatMode
		{
			// Reports the resolved flat mode value.
			get { return this.UseFlatModeResolved; }
		}

		bool IMonoUltraControl.SupportThemes
		{
			get { return this.UseOsThemesResolved; }
		}

		MonoCursor IMonoUltraControl.DefaultCursor
		{
			// Reports the cursor of the base control, not any cursor a filter might choose.
			get { return base.Cursor; }
		}

		MonoComponentRole IMonoUltraControl.ComponentRole
		{
			get { return this.ComponentRole; }
		}

		/// <summary>
		/// Interface method to fire mouse entered element event.
		/// </summary>
		void IMonoUltraControl.FireMouseEnterElement( MonoUIElementEventArgs e )
		{
			this.OnMouseEnterElement( e );
		}


		/// <summary>
		/// Interface method to fire mouse left element event.
		/// </summary>
		void IMonoUltraControl.FireMouseLeaveElement( MonoUIElementEventArgs e )
		{
			this.OnMouseLeaveElement( e );
		}

		#endregion IUltraControl

		/// <summary>
		/// Called when property has changed.
		/// </summary>
		protected void NotifyDesignEnvironmentOfChange()
		{
			// While notifications are disabled, the change is only recorded. The
			// DesignerChangeNotificationsDisabled setter replays it once when notifications are
			// re-enabled.
			if ( this.DesignerChangeNotificationsDisabled )
			{
				m_designerChangeNotificationSuppressed = true;
				return;
			}
		}

		#region OnPropertyChanged

		/// <summary>
		/// Called when a property changes.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			// The design environment is notified before the handlers run, even when no handler is
			// subscribed.
			this.NotifyDesignEnvironmentOfChange();

			// Fire the event on all subscribers
			//
			PropertyChangedEventHandler eventHandlers = (PropertyChangedEventHandler)this.Events[ EVENT_PROPERTYCHANGED ];
			
			if ( eventHandlers == null )
				return;

			eventHandlers( this, e );
		}
		#endregion OnPropertyChanged

		#region NotifyPropChange
		/// <summary>
		/// Raises the PropertyChanged event for the given property.
		/// </summary>
		/// <param name="propId">The id of the property</param>
		[EditorBrowsable(EditorBrowsableState.Advanced )]
		protected void NotifyPropChange( Enum propId )
		{
			// Passes a null trigger. The two-argument overload ignores the trigger anyway.
			this.NotifyPropChange( propId, null );

		}

		/// <summary>
		/// Raises the PropertyChanged event for the given property.
		/// </summary>
		/// <param name="propId">The id of the property</param>
		/// <param name="trigger">Information about the underlying PropChange</param>
		[EditorBrowsable(EditorBrowsableState.Advanced )]
		protected void NotifyPropChange( Enum propId, PropChangeInfo trigger)
		{
		    // The event's property name is the enum member's name. For example, UseFlatMode raises
		    // "UseFlatMode". The trigger argument is not used.
		    this.OnPropertyChanged( new PropertyChangedEventArgs( propId.ToString() ) );
		}

		#endregion NotifyPropChange

		#region OnMouseEnterElement

		/// <summary>
		/// Called when mouse enters an element.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnMouseEnterElement( MonoUIElementEventArgs e )
		{
            // Fire event on subscribers
            //
            MonoUIElementEventHandler eventHandlers = (MonoUIElementEventHandler)this.Events[ EVENT_MOUSEENTERELEMENT ];
			
			if ( eventHandlers == null )
				return;

			eventHandlers( this, e );
		}

		#endregion OnMouseEnterElement

		#region OnMouseLeaveElement

		/// <summary>
		/// Called when mouse leaves an element.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnMouseLeaveElement( MonoUIElementEventArgs e )
		{
            // Fire event on subscribers
            //
            MonoUIElementEventHandler eventHandlers = (MonoUIElementEventHandler)this.Events[ EVENT_MOUSELEAVEELEMENT ];
			
			if ( eventHandlers == null )
				return;

			eventHandlers( this, e );
		}

		#endregion OnMouseLeaveElement

		#region IsPointDesignTimeActive
		/// <summary>
		/// Determines if a point on the control or within the control_s area is active (hovered over).
		/// </summary>
		/// <param name="pt">Point (in client coordinates) relative to the control.</param>
		/// <returns>True if the point is active (hovered over), otherwise false.</returns>
		protected internal virtual bool IsPointDesignTimeActive( Point pt )
		{
			// By default no point is active at design time. Derived controls override this to mark
			// regions that react to the mouse.
			return false;
		}
		#endregion

		#region ForwardMouseMove

		// Added method to make it possible to forward the MonoMouseMove method to
        // another control, e.g. the MonoToolTip
		internal protected void ForwardMouseMove( MonoMouseEventArgs e )
        {
			// Runs this control's own OnMouseMove with arguments from another control, so those
			// coordinates are passed unchanged.
			this.OnMouseMove( e );
		}
		#endregion //ForwardMouseMove

		#region OnKeyDown

		/// <summary>
		/// Called when the key is pressed.
		/// </summary>
		protected override void OnKeyDown( MonoKeyEventArgs e )
		{
			base.OnKeyDown( e );

			// The base handler runs first, and nothing further happens once the key is handled or
			// the control is disposed.
			if ( e.Handled || this.IsDisposed )
			{
				return;
			}
		}
		#endregion OnKeyDown

		#region OnKeyPress

		/// <summary>
		/// Called when the key is pressed.
		/// </summary>
		protected override void OnKeyPress( MonoKeyPressEventArgs e )
		{
			base.OnKeyPress( e );
			if ( e.Handled )
			{
				return;
			}
			// A tab character is marked handled after the base handler has seen it, so it is not
			// passed on as text input.
			if (e.KeyChar == '\t')
			{
				e.Handled = true;
			}
		}
		#endregion OnKeyPress

		#region SetFocusToNextControl

		/// <summary>
		///  Moves the focus to the next/previous control.
		/// </summary>
		/// <param name="forward">Indicates whether to set focus in a forward or reverse direction.</param>
		/// <returns></returns>
		protected internal bool SetFocusToNextControl( bool forward ) 
		{
			// Stays false when there is no form and no container, or when the security check
			// rejects the move.
			bool rtn = false;
			try
			{
				// The parent form is preferred. The container control is used only when no form is
				// found.
				MonoForm parentForm = GetParentForm( this );
				if ( parentForm != null )
				{
					// The arguments select the next tab-stop control, including nested children,
					// and wrap around at the end.
					rtn = parentForm.SelectNextControl( this, forward, true, true, true );
				}
				else
				{
					MonoControl parent = this.GetContainerControl() as MonoControl;
					if ( parent != null )
					{
						rtn = parent.SelectNextControl( this, forward, true, true, true );
					}
				}
			}
			catch ( System.Security.SecurityException )
			{
				rtn = false;
			}

			return rtn;
		}

		#endregion //SetFocusToNextControl

		#region GetParentForm

		/// <summary>
		/// Called to get the parent form.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		internal static MonoForm GetParentForm( MonoControl control )
		{
			if ( null == control )
				return null;

			try
			{
				// Any exception from FindForm is turned into null, so callers only have to handle
				// null.
				return control.FindForm();
			}
			catch
			{
				return null;
			}
		}

		#endregion GetParentForm

		#region OnThemeChanged

		/// <summary>
		/// Called when the theme has changed.
		/// </summary>
		protected virtual void OnThemeChanged()
		{
		}
		#endregion OnThemeChanged

		#region ShouldUseDoubleBuffer

		internal static bool ShouldUseDoubleBuffer( bool supportThemes, MonoAlphaBlendMode alphaBlendMode, bool hasTransparentBackColor)
		{
			// Always returns true, whatever the arguments.
			return true;
		}

		#endregion //ShouldUseDoubleBuffer		

		#region Refresh		

		/// <summary>
		/// Overridden. Refreshes the control unless IgnoreRefresh is true.
		/// </summary>
		public override void Refresh()
		{
			// While IgnoreRefresh is set, Refresh does nothing at all, including the base repaint.
			if ( this.IgnoreRefresh )
				return;
			base.Refresh();
		}
		#endregion Refresh

		#region FocusHelper

		/// <summary>
		/// Focus helper for the passed in control.
		/// </summary>
		/// <param name="control">Control to set focus on</param>
		/// <returns>success value</returns>
		internal static bool FocusHelper( MonoControl control )
		{
			// Always returns false, and no focus is set here.
			return false;
		}

		/// <summary>
		/// Sets the focus to this control.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		internal protected virtual bool FocusInternal()
		{
			// Virtual so that derived controls can send focus to an inner child instead of this
			// control.
			return this.Focus();
		}
		#endregion FocusHelper

		#region CreateComponentRole
		/// <summary>
		/// Used by the public ComponentRole property as a Property initializer
		/// </summary>
		/// <returns></returns>
		protected virtual MonoComponentRole CreateComponentRole()
		{
			// Returning null means the control has no role. StyleSetName, StyleLibraryName and
			// UseAppStyling then fall back to their defaults, and their setters do nothing.
			return null;
		}
		#endregion CreateComponentRole

		#region OnAppStyleChanged
		/// <summary>
		/// Called when the styling bridge detects changes on the manager
		/// </summary>
		internal void OnAppStyleChanged()
		{
			// Both caches are cleared, so the resolved flags are worked out again on the next
			// read.
			m_useFlatModeResolved = ResolvedValueUnset;
			m_useOsThemesResolved = ResolvedValueUnset;
		}
		#endregion OnAppStyleChanged

		#region OnOffice2007ColorSchemeChanged

		/// <summary>
		/// Called when the color scheme has been changed for controls that are in Office 2007 style
		/// </summary>
		protected virtual void OnOffice2007ColorSchemeChanged()
		{
		}
		#endregion OnOffice2007ColorSchemeChanged
		
		#region OnOffice2010ColorSchemeChanged

		/// <summary>
		/// Called when the color scheme has been changed for controls that are in Office 2010 style.
		/// </summary>
		protected virtual void OnOffice2010ColorSchemeChanged()
		{
		}
		#endregion OnOffice2010ColorSchemeChanged
		
		#region InitializeDataRepeaterClone
		/// <summary>
		/// Initializes the event handlers on the clone
		/// </summary>
		/// <param name="clone">The control that is to replace this one in the DataRepeater</param>
		public virtual void InitializeDataRepeaterClone( MonoUltraControlBase clone )
		{
			// Handlers are added to the clone's optimized dictionary, not to the Events list.
			// Handlers for MouseEnterElement, MouseLeaveElement and PropertyChanged are therefore
			// not copied.
			if (clone == null)
				return;
			// Reading m_eventsOptimized directly, rather than through the property, avoids
			// creating an empty dictionary on the template.
			if (null != m_eventsOptimized)
				clone.EventsOptimized.AddHandlers(m_eventsOptimized);
		}
		/// <summary>
		/// Takes care of the details of initializing the event handlers from the Item Template
		/// to the clone item in the DataRepeater.
		/// </summary>
		/// <param name="itemTemplate">The control that the Developer uses at design time to customize each item.</param>
		/// <param name="dataRepeaterItem">The special MonoControl that is used by a DataRepeater</param>
		public static void InitializeDataRepeaterClones(MonoControl itemTemplate, MonoControl dataRepeaterItem)
		{
			if (itemTemplate == null || dataRepeaterItem == null)
				return;

			// copy event delegates from the template to the real data repeater 
			// items. Child controls are matched by name, which allows us to
			// populate the event handlers to the clones recursively.
			//
			foreach (MonoControl srcItem in itemTemplate.Controls)
			{
				// Children are matched by Name. A template child with no same-named counterpart is
				// skipped, along with its whole subtree.
				MonoControl tgtItem = dataRepeaterItem.Controls[srcItem.Name];
				if (tgtItem != null)
				{
					// Only this type carries handlers to copy, but every matched child is still
					// walked so that deeper descendants are reached.
					var ultra = srcItem as MonoUltraControlBase;
					if (ultra != null)
						ultra.InitializeDataRepeaterClone(tgtItem as MonoUltraControlBase);

					// Recursion goes as deep as the template's control tree.
					InitializeDataRepeaterClones(srcItem, tgtItem);
				}
			}
		}
		#endregion //InitializeDataRepeaterClone
			
		#region Event Codes
		
		#region MouseEnterElement
		/// <summary>
		/// A private static key object keeps this event's slot in Events apart from every other
		/// event.
		/// </summary>
		private static readonly Object EVENT_MOUSEENTERELEMENT = new Object();
		/// <summary>
		/// Occurs when the mouse enters an element.
		/// </summary>
		/// <remarks>
		/// <p class="body">The <see cref="MouseEnterElement"/> event occurs when the mouse exits one element and enters another. Parent elements may react to MouseEnterElement.</p>
		/// </remarks>
		public event MonoUIElementEventHandler MouseEnterElement
		{
			add { this.Events.AddHandler( EVENT_MOUSEENTERELEMENT, value ); }
			remove { this.Events.RemoveHandler( EVENT_MOUSEENTERELEMENT, value ); }
		}
		#endregion MouseEnterElement

		#region MouseLeaveElement
		private static readonly Object EVENT_MOUSELEAVEELEMENT = new Object();
		/// <summary>
		/// Occurs when the mouse exits an element.
		/// </summary>
		/// <remarks>
		/// <p class="body">The <see cref="MouseLeaveElement"/> event occurs when the mouse exits one element and enters another. Parent elements may react to MouseLeaveElement.</p>
		/// </remarks>
		public event MonoUIElementEventHandler MouseLeaveElement
		{
			add { this.Events.AddHandler( EVENT_MOUSELEAVEELEMENT, value ); }
			remove { this.Events.RemoveHandler( EVENT_MOUSELEAVEELEMENT, value ); }
		}
		#endregion MouseLeaveElement
		#region PropertyChanged
		private static readonly Object EVENT_PROPERTYCHANGED = new Object();
		/// <summary>
		/// Occurs when the value of a property is changed.
		/// </summary>
		/// <remarks>
		/// <p class="body">The <see cref="PropertyChanged"/> event is used to notify when property values change on the control.</p>
		/// </remarks>
		public event PropertyChangedEventHandler PropertyChanged
		{
            add { this.Events.AddHandler( EVENT_PROPERTYCHANGED, value ); }
            remove { this.Events.RemoveHandler( EVENT_PROPERTYCHANGED, value ); }
		}
		#endregion PropertyChanged

		#endregion Event Codes

		#endregion //Protected/Internal Methods

		#region Public Methods

        /// <summary>
        /// Controls whether paint messages are suppressed
        /// or not. This can be helpful in snapshot rendering
        /// scenarios.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
        public bool IsUpdating { get { return this.m_updating; } }

		#region FlatMode
		/// <summary>
		/// NOTE: 'FlatMode' property is obsolete.
		/// Please call 'UseFlatMode' property to toggle between flat and 3D modes.
		/// </summary>
		[Obsolete("The 'FlatMode' property has been deprecated to support application styling. Use the 'UseFlatMode' property instead.")]
		[DefaultValue( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public bool FlatMode
		{
			// Only True maps to true. Default and False both read as false.
			get { return m_useFlatMode == MonoDefaultableBoolean.True; }
			// Setting false writes Default, not False, so the app style decides again. Reading
			// FlatMode back afterwards gives false.
			set { this.UseFlatMode = value ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.Default; }
		}

        /// <summary>
		/// Indicates whether this control is drawn in flat or 3D.
		/// </summary>
		[DefaultValue( MonoDefaultableBoolean.Default )]
		public MonoDefaultableBoolean UseFlatMode
		{
			get { return m_useFlatMode; }

			set
			{
				// Returning early on an unchanged value means no notification is raised.
				if ( m_useFlatMode == value )
					return;

				m_useFlatMode = value;
				// The cache is cleared so the new value is resolved again.
				m_useFlatModeResolved = ResolvedValueUnset;

				// Two notifications are raised, one under the current name and one under the
				// obsolete name, so listeners of either are told.
				this.NotifyPropChange( MonoUltraControlPropIds.UseFlatMode );
				this.NotifyPropChange( MonoUltraControlPropIds.FlatMode );
			}
		}

		/// <summary>
		/// Internal resolved value of the UseFlatMode property.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public bool UseFlatModeResolved
		{
			get
			{
				// The cache is resolved on first read after it was cleared.
				if ( m_useFlatModeResolved == ResolvedValueUnset )
					m_useFlatModeResolved = (byte)( m_useFlatMode == MonoDefaultableBoolean.True ? 1 : 0 );
				return m_useFlatModeResolved == 1;
			}
		}
		#endregion FlatMode

		#region SupportThemes
		/// <summary>
		/// NOTE: 'SupportThemes' property is obsolete.
		/// Please call 'UseOsThemes' to toggle OS supported themes.
		/// </summary>
		[DefaultValue( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		[Obsolete("The 'SupportThemes' property has been deprecated to support application styling. Use the 'UseOsThemes' property instead.")]
		public bool SupportThemes
		{
			// Only an explicit False turns themes off. Default counts as supported.
			get { return m_useOsThemes != MonoDefaultableBoolean.False; }
			// Setting true writes Default, not True, so the app style still takes part.
			set { this.UseOsThemes = value ? MonoDefaultableBoolean.Default : MonoDefaultableBoolean.False; }
		}
		#endregion SupportThemes

		#region DrawFilter
		private IMonoUIElementDrawFilter m_drawFilter = null;

		/// <summary>
		/// Gets/sets the IMonoUIElementDrawFilter associated with this control.
		/// </summary>
		/// <remarks>
		/// <p class="body">A <b>DrawFilter</b> is an object that implments <see cref="IMonoUIElementDrawFilter"/>. Draw filters can be used to modify the appearance of an individual UI element or hierarchy of UI elements.
		/// </p>
		/// </remarks>
		public IMonoUIElementDrawFilter DrawFilter
		{
			get { return m_drawFilter; }
			set { m_drawFilter = value; }
		}
		#endregion //DrawFilter

		#region CreationFilter
		public IMonoUIElementCreationFilter CreationFilter { get; set; }
		#endregion

		#region CursorFilter
		public IMonoUIElementCursorFilter CursorFilter { get; set; }
		#endregion CursorFilter

		/// <summary>
		/// Gets or sets a value indicating if this control supports OS themes it's elements.
		/// </summary>
		[DefaultValue( MonoDefaultableBoolean.Default )]
		public MonoDefaultableBoolean UseOsThemes
		{
			get { return this.m_useOsThemes; }
			set
			{
				if ( value == this.m_useOsThemes )
					return;

				this.m_useOsThemes = value;
				this.m_useOsThemesResolved = ResolvedValueUnset;

				// Redraws are asked for before the notifications. While updating, Invalidate
				// returns early.
				Invalidate();

				// Both the current and the obsolete property names are notified.
				this.NotifyPropChange( MonoUltraControlPropIds.UseOsThemes );
				this.NotifyPropChange( MonoUltraControlPropIds.SupportThemes );
			}
		}

		/// <summary>
		/// Internal resolved value of the SupportThemes property.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool UseOsThemesResolved
		{
			// The cache is resolved on first read after it was cleared.
			get
			{
				if ( this.m_useOsThemesResolved == ResolvedValueUnset )
				{
					MonoDefaultableBoolean value = this.m_useOsThemes == MonoDefaultableBoolean.Default ? this.DefaultResolvedUseOsThemes : this.m_useOsThemes;
					this.m_useOsThemesResolved = (byte)( value != MonoDefaultableBoolean.False ? 1 : 0 );
				}
				return this.m_useOsThemesResolved == 1;
			}
		}
		#endregion //Public Methods

		#region Public Properties

		#region BaseCursor

		/// <summary>
		/// Gets the cursor of the base control.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )]
		public MonoCursor BaseCursor
		{
			get { return base.Cursor; }
		}
		#endregion //BaseCursor

		#region AlphaBlendEnabled

        /// <summary>
        /// Gets or sets a value that is used to indicate whether the alpha channel is to be used in rendering.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
        [DefaultValue( true )]
        [Obsolete("The 'AlphaBlendEnabled' property has been deprecated. The 'MonoAlphaBlendMode' property should be used instead.")]
        public virtual bool AlphaBlendEnabled
        {
            get { return this.m_alphaBlendEnabled; }
            set
            {
                if (this.m_alphaBlendEnabled == value)
                    return;

                this.m_alphaBlendEnabled = value;
                // Keeps AlphaBlendMode consistent with the old boolean setting.
                this.m_alphaBlendMode = value ? MonoAlphaBlendMode.Optimized : MonoAlphaBlendMode.Disabled;

                // Skips the redraw when the control has no handle yet.
                if (this.IsHandleCreated)
                    this.Invalidate();

                this.NotifyPropChange( MonoUltraControlPropIds.AlphaBlendEnabled );
            }
        }
		#endregion //AlphaBlendEnabled

		#region AlphaBlendMode
		/// <summary>
		/// Gets/sets the AlphaBlendMode			
		/// </summary>
		[DefaultValue( Allabex.Core.MonoControls.MonoAlphaBlendMode.Optimized )]
		public MonoAlphaBlendMode AlphaBlendMode
		{
			get { return m_alphaBlendMode; }
			set
			{
				if ( m_alphaBlendMode == value )
					return;

				m_alphaBlendMode = value;

				if ( this.IsHandleCreated )
					Invalidate();

				// Unlike the AlphaBlendEnabled setter, this does not update m_alphaBlendEnabled.
				NotifyPropChange( MonoUltraControlPropIds.AlphaBlendMode );
			}
		}
		#endregion //AlphaBlendMode

		#region DesignerChangeNotificationsDisabled
		/// <summary>
		/// Gets/sets whether firing of the OnPropertyChange event is disabled
		/// </summary>
		protected internal bool DesignerChangeNotificationsDisabled
		{
            get
            {
                return m_designerChangeNotificationsDisabled;
            }
            set
            {
                // Only a real change is acted on, so setting the same value twice never triggers a
                // replay.
                if (m_designerChangeNotificationsDisabled == value)
                    return;

                m_designerChangeNotificationsDisabled = value;
                // When notifications are turned back on, the suppressed flag is cleared before the
                // replay, so exactly one deferred notification goes out.
                if (m_designerChangeNotificationSuppressed && !m_designerChangeNotificationsDisabled)
                {
                    m_designerChangeNotificationSuppressed = false;
                    this.NotifyDesignEnvironmentOfChange();
                }
            }        
		}
		#endregion DesignerChangeNotificationsDisabled

		#region EventsOptimized
		/// <summary>
		/// A dictionary that stores event handlers keyed by event id, created on first use.
		/// </summary>
		protected EventHandlerDictionary EventsOptimized
		{
            get
            {
                if (m_eventsOptimized == null)
                    m_eventsOptimized = new EventHandlerDictionary(8);
                return m_eventsOptimized;
            }
		}
		#endregion EventsOptimized

		#region SupportsEditorWithMask
		///<summary>
		/// Gets a value indicating the support masked editting.
		///</summary>
		protected virtual bool SupportsEditorWithMask 
		{ 
			get { return false; }
		}

		#endregion SupportsEditorWithMask

		#region SupportsFormattedLinkEditor
		/// <summary>
		/// Gets a value indicating the support for Formatted link editing
		/// </summary>
		protected virtual bool SupportsFormattedLinkEditor 
		{ 
			get { return false; }
		}
		#endregion SupportsFormattedLinkEditor

		#region IgnoreRefresh
		/// <summary>
		/// Only checked by Refresh. Invalidate and Update do not look at it.
		/// </summary>
		internal bool IgnoreRefresh
		{
			get { return m_ignoreRefresh; }
			set { m_ignoreRefresh = value; }
		}

		#endregion IgnoreRefresh

		#region TextRenderingMode
		private MonoTextRenderingMode m_textRenderingMode = MonoTextRenderingMode.Default;
		/// <summary>
		/// Returns or sets a value indicating whether ClearType font smoothing should be 
		/// used in rendering this element relative to the TextRenderingHint settings in the 
		/// environment.
		/// </summary>
		/// <remarks>
		/// <p class="body">get/set Inherited by default. This value indicates
		/// how to override the environment SystemParameters setting default.
		/// Setting this to <b>ClearType</b> indicates that ClearType font smoothing should
		/// be used in rendering this element and <b>Default</b> will use the
		/// environment supplied smoothing. This setting does not affect the 
		/// current antialiasing setting in the environment, and is only to 
		/// control the current setting regarding ClearType, even if it is disabled in
		/// the environment.
		/// </p>
		/// </remarks>
		[
		DefaultValue( MonoTextRenderingMode.Default ) 
		]
		public MonoTextRenderingMode TextRenderingMode
		{
			get { return m_textRenderingMode; }
			set
			{
				if ( m_textRenderingMode == value )
					return;

				m_textRenderingMode = value;

				this.NotifyPropChange( MonoUltraControlPropIds.TextRenderingMode );
			}
		}
		#endregion TextRenderingMode

		#region StyleSetName

		/// <summary>
		/// Gets or sets the name of the style set used to resolve properties of an element.
		/// </summary>
		[DefaultValue( "" )]
		public string StyleSetName
		{
			get
			{
				// Reading this creates the role lazily through CreateComponentRole.
				if ( this.ComponentRole != null )
					return this.ComponentRole.StyleSetName;

				return string.Empty;
			}

			set
			{
				// The new value is compared with the resolved getter, so setting "" on a control
				// without a role does nothing.
				if ( value == this.StyleSetName )
					return;

				// Without a role there is nowhere to store the name, so the value is dropped and
				// no notification is raised.
				if ( this.ComponentRole == null )
					return;

				this.ComponentRole.StyleSetName = value;

				this.NotifyPropChange( MonoUltraControlPropIds.StyleSetName );
			}
		}
		#endregion StyleSetName

		#region ComponentRole
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable(false), EditorBrowsable( EditorBrowsableState.Advanced )]
#pragma warning disable 0420
		public MonoComponentRole ComponentRole
		{
			get
			{
                // The role is created once, on first access. If CreateComponentRole returns null,
                // it is called again on every later access.
                if (this.m_componentRole == null)
                    this.m_componentRole = this.CreateComponentRole();
                return this.m_componentRole;
			}
		}
#pragma warning restore 0420
		#endregion ComponentRole

		#region UseAppStyling
		/// <summary>
		/// Gets/Sets a boolean value indicating whether the associated role should use the styling information.
		/// </summary>
		[DefaultValue( true )]
		public bool UseAppStyling
		{
			get 
			{ 
				// With no role, this reads as true even though there is no styling to apply.
				return this.ComponentRole == null ? true : this.ComponentRole.Enabled;
			}
			set 
			{
				if ( value == this.UseAppStyling )
					return;
				// Without a role, the value is dropped and no notification is raised.
				if ( this.ComponentRole == null )
					return;

				this.ComponentRole.Enabled = value;

				this.NotifyPropChange( MonoUltraControlPropIds.UseAppStyling );
			}
		}
		#endregion UseAppStyling

		#region StyleLibraryName
		/// <summary>
		/// Gets or sets the name of the style library that will be used to resolve <see cref="StyleSetName">StyleSets</see>
		/// for this control and its children.
		/// </summary>
		/// <seealso cref="StyleSetName"/>
		[DefaultValue( "" )]
		public string StyleLibraryName
		{
			get 
			{ 
				if (ComponentRole == null) 
					return string.Empty; 
				
				return  ComponentRole.StyleLibraryName; 
			}
			set
			{
				// The value is dropped when there is no role, just as for StyleSetName.
				if ( value == this.StyleLibraryName || this.ComponentRole == null )
					return;

				this.ComponentRole.StyleLibraryName = value;

				this.NotifyPropChange( MonoUltraControlPropIds.StyleLibraryName );
			}
		}
		#endregion StyleLibraryName

		/// <summary>
		/// Derived controls override this to change the default for the OS themes setting.
		/// </summary>
		protected virtual MonoDefaultableBoolean DefaultResolvedUseOsThemes
		{
			get { return MonoDefaultableBoolean.True; }
		}
		#endregion //Public Properties
	}
	#endregion //UltraControlBase
}
