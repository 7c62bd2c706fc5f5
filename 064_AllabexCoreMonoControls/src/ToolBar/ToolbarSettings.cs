using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// An object representing the settings of an object derived from Toolbar.
	/// </summary>
    public class ToolbarSettings : ToolbarSettingsBase
    {
        #region Private Vars

        /// <summary>
        /// Appearance holders are created lazily, on first get or set, so an unused appearance
        /// costs nothing and HasDockedAppearance stays false until one is assigned.
        /// </summary>
        private MonoAppearanceHolder m_dockedAppearanceHolder = null;
        private MonoAppearanceHolder m_floatingAppearanceHolder = null;
        private MonoDefaultableBoolean m_allowCustomize = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowDockTop = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowDockBottom = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowDockLeft = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowDockRight = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowFloating = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_allowHiding = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_fillEntireRow = MonoDefaultableBoolean.Default;
        /// <summary>
        /// Enum-typed settings start at their Default member and are checked with Enum.IsDefined
        /// when set, so an out-of-range cast value is rejected with InvalidEnumArgumentException.
        /// </summary>
        private GrabHandleStyle m_grabHandleStyle = ToolBar.GrabHandleStyle.Default;
        private TextPlacement m_captionPlacement = TextPlacement.Default;
		private ToolOrientation m_toolOrientation = ToolBar.ToolOrientation.Default;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner instance</param>
        internal ToolbarSettings(object owner) : base(owner)
        {
        }

        #region Public Properties

		/// <summary>
		/// Determines whether a toolbar can be customized.
		/// </summary>
        public MonoDefaultableBoolean AllowCustomize
        {
            get { return m_allowCustomize; }
            // Setting the current value again is a no-op, so no change notification is raised for
            // it.
            set
            {
                if (value != m_allowCustomize)
                {
                    // The modification check runs before the field is written, so a throwing check
                    // leaves the old value in place and sends no notification.
                    this.VerifyCanBeModified();

                    m_allowCustomize = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowCustomize);
                }
            }
        }

		/// <summary>
		/// Determines whether the toolbar can be docked to the top dockable area.
		/// </summary>
		public MonoDefaultableBoolean AllowDockTop
        {
            get { return m_allowDockTop; }
            set
            {
                if (value != m_allowDockTop)
                {
                    this.VerifyCanBeModified();

                    m_allowDockTop = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowDockTop);
                }
            }
        }

		/// <summary>
		/// Determines whether the toolbar can be docked to the bottom dockable area.
		/// </summary>
		public MonoDefaultableBoolean AllowDockBottom
        {
            get { return m_allowDockBottom; }
            set
            {
                if (value != m_allowDockBottom)
                {
                    this.VerifyCanBeModified();

                    m_allowDockBottom = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowDockBottom);
                }
            }
        }

		/// <summary>
		/// Determines whether the toolbar can be docked to the left dockable area.
		/// </summary>
		public MonoDefaultableBoolean AllowDockLeft
        {
            get { return m_allowDockLeft; }
            set
            {
                if (value != m_allowDockLeft)
                {
                    this.VerifyCanBeModified();

                    m_allowDockLeft = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowDockLeft);
                }
            }
        }

		/// <summary>
		/// Determines whether the toolbar can be docked to the right dockable area.
		/// </summary>
		public MonoDefaultableBoolean AllowDockRight
        {
            get { return m_allowDockRight; }
            set
            {
                if (value != m_allowDockRight)
                {
                    this.VerifyCanBeModified();

                    m_allowDockRight = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowDockRight);
                }
            }
        }

		/// <summary>
		/// Determines whether the toolbar can be floated.
		/// </summary>
		public MonoDefaultableBoolean AllowFloating
        {
            get { return m_allowFloating; }
            set
            {
                if (value != m_allowFloating)
                {
                    this.VerifyCanBeModified();

                    m_allowFloating = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowFloating);
                }
            }
        }

		/// <summary>
		/// Determines if the toolbar can be hidden using the ToolbarManager context menu.
		/// </summary>
		public MonoDefaultableBoolean AllowHiding
        {
            get { return m_allowHiding; }
            set
            {
                if (value != m_allowHiding)
                {
                    this.VerifyCanBeModified();

                    m_allowHiding = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.AllowHiding);
                }
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the toolbar's appearance.
		/// </summary>
		public MonoAppearanceBase DockedAppearance
        {
            get
            {
                // Reading the appearance creates the holder and subscribes to its changes, so even
                // a read-only access allocates a holder; HasDockedAppearance is the way to test
                // without side effects.
                if (null == m_dockedAppearanceHolder)
                {
                    m_dockedAppearanceHolder = new MonoAppearanceHolder();
                    m_dockedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return m_dockedAppearanceHolder.Appearance;
            }
            set
            {
                // The assignment is taken whenever there is no holder, the holder has no
                // appearance yet, or a different instance is given; assigning the same instance
                // that is already set does nothing.
                if (null == m_dockedAppearanceHolder ||
                    !m_dockedAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_dockedAppearanceHolder.Appearance)))
                {
                    this.VerifyCanBeModified();

                    if (null == m_dockedAppearanceHolder)
                    {
                        m_dockedAppearanceHolder = new MonoAppearanceHolder();
                        m_dockedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    // Change notifications from the appearance reach this object through the
                    // handler subscribed when the holder was created; OnSubObjectPropChanged maps
                    // them to DockedAppearance.
                    m_dockedAppearanceHolder.Appearance = value;

                    this.NotifyPropChange(PropertyIds.DockedAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the toolbar's appearance is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasDockedAppearance
        {
            get
            {
                return null != m_dockedAppearanceHolder && m_dockedAppearanceHolder.HasAppearance;
            }
        }

        /// <summary>
		/// Indicates whether the toolbar will fill the available width of the area containing the toolbar. 
        /// </summary>
        /// <remarks>
        /// The <b>FillEntireRow</b> option can be used to cause a toolbar to fill the remaining space in its containing dockarea. If there are multiple rows in a dockarea, the last toolbar in that row will fill the row. You can also set this property to indicate that a toolbar should fill the entire row.
        /// </remarks>
        public MonoDefaultableBoolean FillEntireRow
        {
            get { return m_fillEntireRow; }
            set
            {
                if (value != m_fillEntireRow)
                {
                    this.VerifyCanBeModified();

                    m_fillEntireRow = value;

                    // notify the collection
                    this.NotifyPropChange(PropertyIds.FillEntireRow);
                }
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the toolbar's appearance when it is floating.
		/// </summary>
		public MonoAppearanceBase FloatingAppearance
        {
            get
            {
                if (null == m_floatingAppearanceHolder)
                {
                    m_floatingAppearanceHolder = new MonoAppearanceHolder();
                    m_floatingAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_floatingAppearanceHolder.Appearance;
            }
            set
            {
                if (null == m_floatingAppearanceHolder ||
                    !m_floatingAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_floatingAppearanceHolder.Appearance)))
                {
                    this.VerifyCanBeModified();

                    if (null == m_floatingAppearanceHolder)
                    {
                        m_floatingAppearanceHolder = new MonoAppearanceHolder();
                        m_floatingAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_floatingAppearanceHolder.Appearance = value;

                    this.NotifyPropChange(PropertyIds.FloatingAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the toolbar's floating appearance is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasFloatingAppearance
        {
            get
            {
                return null != m_floatingAppearanceHolder && m_floatingAppearanceHolder.HasAppearance;
            }
        }

		/// <summary>
		/// Returns or sets a value that indictes the style of the toolbar grab handle.
		/// </summary>
		public GrabHandleStyle GrabHandleStyle
        {
            get
            {
                return this.m_grabHandleStyle;
            }

            set
            {
                if (value != this.m_grabHandleStyle)
                {
                    this.VerifyCanBeModified();

					// Validation happens only after the value differs from the current one, so
					// re-assigning the stored value never throws.
					if (!Enum.IsDefined(typeof(GrabHandleStyle), value))
						throw new InvalidEnumArgumentException();

                    this.m_grabHandleStyle = value;

                    this.NotifyPropChange(PropertyIds.GrabHandleStyle);
                }
            }
        }

		/// <summary>
		/// Returns or sets a value indicating where the text will be placed for the tool.
		/// </summary>
		public TextPlacement CaptionPlacement
		{
			get { return this.m_captionPlacement; }
			set
			{
				if (value != this.m_captionPlacement)
				{
					this.VerifyCanBeModified();

					if (!Enum.IsDefined(typeof(TextPlacement), value))
						throw new InvalidEnumArgumentException();

					this.m_captionPlacement = value;
					this.NotifyPropChange(PropertyIds.CaptionPlacement);
				}
			}
		}

		/// <summary>
		/// Determines the requested orientation for the toolbar instance when it is floating or docked in a left/right dockarea.
		/// </summary>
		public ToolOrientation ToolOrientation
		{
			set
			{
				if ( value != m_toolOrientation )
				{
					this.VerifyCanBeModified();

					if ( !Enum.IsDefined(typeof(ToolOrientation), value) )
						throw new InvalidEnumArgumentException();

					m_toolOrientation = value;
					this.NotifyPropChange(PropertyIds.ToolOrientation);
				}
			}
			get { return m_toolOrientation; }
		}

		#endregion // Public Properties

		#region Public Methods

		#region ResetXXX Methods

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowCustomize()
        {
            this.AllowCustomize = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowDockTop()
        {
            this.AllowDockTop = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowDockBottom()
        {
            this.AllowDockBottom = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowDockLeft()
        {
            this.AllowDockLeft = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowDockRight()
        {
            this.AllowDockRight = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowFloating()
        {
            this.AllowFloating = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowHiding()
        {
            this.AllowHiding = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDockedAppearance()
        {
            // Resetting is skipped when no appearance is set, so it never creates a holder and
            // never sends a notification for an unchanged value.
            if (this.HasDockedAppearance)
            {
                m_dockedAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.DockedAppearance);
            }
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFillEntireRow()
        {
            this.FillEntireRow = MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		public void ResetFloatingAppearance()
        {
            if (this.HasFloatingAppearance)
            {
                m_floatingAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.FloatingAppearance);
            }
        }

        /// <summary>
        /// Resets the value of the appropriate property to its default state.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetGrabHandleStyle()
        {
            this.GrabHandleStyle = ToolBar.GrabHandleStyle.Default;
        }

		/// <summary>
		/// Resets the value of the appropriate property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCaptionPlacement()
        {
			this.CaptionPlacement = TextPlacement.Default;
        }

		/// <summary>
		/// Resets the value of the appropriate property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolOrientation()
        {
			this.ToolOrientation = ToolBar.ToolOrientation.Default;
        }

		#endregion //ResetXXX Methods

        /// <summary>
        /// Resets all of the toolbar settings.
        /// </summary>
        public override void Reset()
        {
            // Base settings are reset first, then each toolbar-specific setting; each reset raises
            // its own change notification only if the value actually changes.
            base.Reset();

            this.ResetAllowCustomize();
            this.ResetAllowDockBottom();
            this.ResetAllowDockLeft();
            this.ResetAllowDockRight();
            this.ResetAllowDockTop();
            this.ResetAllowFloating();
            this.ResetAllowHiding();
            this.ResetDockedAppearance();
            this.ResetFillEntireRow();
            this.ResetFloatingAppearance();
            this.ResetGrabHandleStyle();
			this.ResetCaptionPlacement();
			this.ResetToolOrientation();
		}

		#endregion // Public Methods

		#region Protected/Internal Methods

        /// <summary>
        /// Invoked when a sub object has been modified.
        /// </summary>
        /// <param name="propChange">Contains information about the change</param>
		protected override void OnSubObjectPropChanged(Shared.PropChangeInfo propChange)
        {
            // Docked is tested before floating; a change whose source matches neither holder is
            // passed on to the base class, which maps the shared appearances.
            if (this.HasDockedAppearance && ReferenceEquals(m_dockedAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.DockedAppearance, propChange);
            else if (this.HasFloatingAppearance && ReferenceEquals(m_floatingAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.FloatingAppearance, propChange);
            else
                base.OnSubObjectPropChanged(propChange);
        }

        /// <summary>
        /// Invoked by the control to initialize the object.
        /// </summary>
        /// <param name="owner">Owner instance</param>
		protected internal override void Initialize(object owner)
        {
            // The base call stores the new owner first, so ToolbarsManager below reflects that
            // owner.
            base.Initialize(owner);

			// Without a manager the holders keep no appearance collection; they are attached only
			// once a manager is reachable from the owner.
			if (null != this.ToolbarsManager)
			{
				if (null != m_dockedAppearanceHolder)
				{
					m_dockedAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					// The handler is removed before it is added, so a holder created before
					// Initialize keeps a single subscription.
					m_dockedAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_dockedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if (null != m_floatingAppearanceHolder)
				{
					m_floatingAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					m_floatingAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_floatingAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
			}
        }

		#endregion // Protected/Internal Methods

    }
}
