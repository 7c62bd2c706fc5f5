using System;
using System.ComponentModel;


using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Mdi
{
    #region MonoMdiTabSettings Class

    /// <summary>
    /// Provides general tab settings for a given <see cref="MonoTabbedMdiManager"/> instance.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// The <b>MonoMdiTabSettings</b> can be accessed from the <see cref="MonoTabbedMdiManager.Tabs"><b>MonoTabbedMdiManager.Tabs.Settings</b></see> property or from 
    /// the individual tab via the <see cref="MonoMdiTab.Settings"/> property. Tabs with their own <b>MonoMdiTabSettings</b> reference 
    /// will use these settings. Otherwise, the settings are inherited from the tab group.
    /// If this object doesn't exist for either the group or the tab a default group will be created
    /// and applied on demand.  
    /// </para>    
    /// </remarks>
    /// <seealso cref="MonoTabbedMdiManager.Tabs"/>
    /// <seealso cref="MonoMdiTab.Settings"/>
    public class MonoMdiTabSettings : SubObjectBase
    {
        #region Member Variables

        private MonoAppearanceHolder m_activeTabAppearanceHolder;
        private MonoAppearanceHolder m_hotTrackTabAppearanceHolder;
        private MonoAppearanceHolder m_selectedTabAppearanceHolder;
        private MonoAppearanceHolder m_tabAppearanceHolder;
        private MonoDefaultableBoolean m_allowClose = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_hotTrack = MonoDefaultableBoolean.Default;
        private MonoMdiTabDragStyle m_allowDrag = MonoMdiTabDragStyle.Default;
        private MonoMdiTabCloseAction m_tabCloseAction = MonoMdiTabCloseAction.Default;
        /// <summary>
        /// -1 marks an unset width. ShouldSerializeTabWidth compares against it, so a width of 0
        /// still counts as explicitly set.
        /// </summary>
        private const int TabWidthDefault = -1;

        private int m_tabWidth = TabWidthDefault;	

        private MonoDefaultableBoolean m_displayFormIcon = MonoDefaultableBoolean.Default;

        private MonoTabCloseButtonAlignment m_closeButtonAlignment = MonoTabCloseButtonAlignment.Default;
        private MonoTabCloseButtonVisibility m_closeButtonVisibility = MonoTabCloseButtonVisibility.Default;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Intializes a new <see cref="MonoMdiTabSettings"/> instance.
        /// </summary>
        public MonoMdiTabSettings(object owner)
        {
            // The owner may be a MonoTabbedMdiManager or a MonoMdiTab; Manager resolves either
            // one.
            this.m_owner = owner;
        }

        #endregion //Constructor

        private object m_owner;
        
        internal void InitializeOwner(object owner)
        {
            // Assigning the same owner again returns early. Any other value, including null,
            // replaces the owner. Manager is derived from the owner on every read, so a new owner
            // takes effect immediately.
            if (this.m_owner == owner)
                return;
            this.m_owner = owner;
        }

        #region Manager

        /// <summary>
        /// Returns the <see cref="MonoTabbedMdiManager"/> with which this instance is associated.
        /// </summary>
        public MonoTabbedMdiManager Manager
        {
            get
            {
                // The owner is either the manager itself or a tab that reaches the manager through
                // its own Manager property. Any other owner, or null, yields null, and the
                // appearance getters then leave the holders' collections untouched.
                if (this.m_owner is MonoTabbedMdiManager)
                    return this.m_owner as MonoTabbedMdiManager;
                else if (this.m_owner is MonoMdiTab)
                {
                    MonoMdiTab tab = this.m_owner as MonoMdiTab;
                    return tab.Manager;
                }
                else
                    return null;
            }
        }

        #endregion //Manager

        #region ActiveTabAppearance

        /// <summary>
        /// Determines the appearance used for the active (selected) tabs in the <see cref="MonoTabbedMdiManager"/> when the manager does not have focus. (read/write)
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The currently selected tab's appreance is usually determined by the value of the
        /// <see cref="SelectedTabAppearance">SelectedTabAppearance</see> property when the  tabbed mdi manager 
        /// has focus and the value of the 
        /// <see cref="ActiveTabAppearance">ActiveTabAppearance</see> property when it does not.  The active tab
        /// appearance is also used to resolve values not specified on the
        /// <see cref="SelectedTabAppearance">SelectedTabAppearance</see> when the tabbed mdi manager 
        /// has focus.
        /// </p>
        /// </remarks>
        public MonoAppearanceBase ActiveTabAppearance
        {
            get
            {
                // The holder is created lazily on first read and hooked to
                // SubObjectPropChangeHandler, so changes inside the appearance reach
                // OnSubObjectPropChanged. Reading this property therefore allocates a holder but
                // does not make HasActiveTabAppearance true.
                if (this.m_activeTabAppearanceHolder == null)
                {
                    this.m_activeTabAppearanceHolder = new MonoAppearanceHolder();
                    this.m_activeTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                // The collection is reassigned on every read, not only on creation, so the holder
                // follows the current manager's appearance collection. When the owner has no
                // manager yet, the holder keeps whatever collection it last had, which may be
                // none.
                if (this.Manager != null)
                    this.m_activeTabAppearanceHolder.Collection = this.Manager.Appearances;

                return this.m_activeTabAppearanceHolder.Appearance;
            }
            set
            {
                // A change is raised when no holder exists yet, when the holder is empty, or when
                // the value differs. Assigning the same appearance that is already held is a no-op
                // and raises nothing. Assigning any value to an empty holder always notifies.
                if (this.m_activeTabAppearanceHolder == null || !this.m_activeTabAppearanceHolder.HasAppearance || value != this.m_activeTabAppearanceHolder.Appearance)
                {
                    if (this.m_activeTabAppearanceHolder == null)
                    {
                        this.m_activeTabAppearanceHolder = new MonoAppearanceHolder();
                        this.m_activeTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    if (this.Manager != null)
                        this.m_activeTabAppearanceHolder.Collection = this.Manager.Appearances;

                    this.m_activeTabAppearanceHolder.Appearance = value;
                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.ActiveTabAppearance);
                }
            }
        }

        /// <summary>
        /// Returns true if the <see cref="ActiveTabAppearance"/> property has been set and is not empty. (read only)
        /// </summary>
        /// <seealso cref="ActiveTabAppearance"/>
        public bool HasActiveTabAppearance
        {
            get
            {
                // True only once a holder exists and holds an appearance. A holder created just by
                // reading the getter does not count.
                return null != this.m_activeTabAppearanceHolder && this.m_activeTabAppearanceHolder.HasAppearance;
            }
        }

        #endregion //ActiveTabAppearance

        #region HotTrackTabAppearance

        /// <summary>
        /// Returns or sets the appearance used to highlight the tab over which the mouse is hovering. (read/write)
        /// </summary>
        public MonoAppearanceBase HotTrackTabAppearance
        {
            get
            {
                if (this.m_hotTrackTabAppearanceHolder == null)
                {
                    this.m_hotTrackTabAppearanceHolder = new MonoAppearanceHolder();
                    this.m_hotTrackTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                if (this.Manager != null)
                    this.m_hotTrackTabAppearanceHolder.Collection = this.Manager.Appearances;

                return this.m_hotTrackTabAppearanceHolder.Appearance;
            }
            set
            {
                if (this.m_hotTrackTabAppearanceHolder == null || !this.m_hotTrackTabAppearanceHolder.HasAppearance || value != this.m_hotTrackTabAppearanceHolder.Appearance)
                {
                    if (this.m_hotTrackTabAppearanceHolder == null)
                    {
                        this.m_hotTrackTabAppearanceHolder = new MonoAppearanceHolder();
                        this.m_hotTrackTabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    if (this.Manager != null)
                        this.m_hotTrackTabAppearanceHolder.Collection = this.Manager.Appearances;

                    this.m_hotTrackTabAppearanceHolder.Appearance = value;
                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.HotTrackTabAppearance);
                }
            }
        }

        /// <summary>
        /// Returns true if the <see cref="HotTrackTabAppearance"/> property has been set and is not empty. (read only)
        /// </summary>
        /// <seealso cref="HotTrackTabAppearance"/>
        public bool HasHotTrackTabAppearance
        {
            get
            {
                return null != this.m_hotTrackTabAppearanceHolder && this.m_hotTrackTabAppearanceHolder.HasAppearance;
            }
        }

        #endregion //HotTrackTabAppearance

        #region SelectedTabAppearance
 
        /// <summary>
        /// Returns or sets the appearance used to highlight the selected tab or tabs. (read/write)
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The currently selected tab's appreance is usually determined by the value of the
        /// <b>SelectedTabAppearance</b> property when the  tabbed mdi manager 
        /// has focus and the value of the 
        /// <see cref="ActiveTabAppearance">ActiveTabAppearance</see> property when it does not.  The 
        /// <see cref="ActiveTabAppearance"/> 
        /// is also used when the tabbed mdi manager has focus to resolve values that are not 
        /// specified on the <b>SelectedTabAppearance</b>.
        /// </p>
        /// <seealso cref="ActiveTabAppearance"/>
        /// </remarks>
        public MonoAppearanceBase SelectedTabAppearance
        {
            get
            {
                if (this.m_selectedTabAppearanceHolder == null)
                {
                    this.m_selectedTabAppearanceHolder = new MonoAppearanceHolder();
                    this.m_selectedTabAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);
                }

                if (this.Manager != null)
                    this.m_selectedTabAppearanceHolder.Collection = this.Manager.Appearances;
                
                return this.m_selectedTabAppearanceHolder.Appearance;
            }
            set
            {
                if (this.m_selectedTabAppearanceHolder == null || !this.m_selectedTabAppearanceHolder.HasAppearance || value != this.m_selectedTabAppearanceHolder.Appearance)
                {
                    if (this.m_selectedTabAppearanceHolder == null)
                    {
                        this.m_selectedTabAppearanceHolder = new MonoAppearanceHolder();
                        this.m_selectedTabAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler(this.SubObjectPropChangeHandler);
                    }

                    if (this.Manager != null)
                        this.m_selectedTabAppearanceHolder.Collection = this.Manager.Appearances;

                    this.m_selectedTabAppearanceHolder.Appearance = value;
                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.SelectedTabAppearance);
                }
            }
        }

        /// <summary>
        /// Returns true if the <see cref="SelectedTabAppearance"/> property has been set and is not empty. (read only)
        /// </summary>
        /// <seealso cref="SelectedTabAppearance"/>
        public bool HasSelectedTabAppearance
        {
            get
            {
                return null != this.m_selectedTabAppearanceHolder && this.m_selectedTabAppearanceHolder.HasAppearance;
            }
        }

        #endregion //SelectedTabAppearance

        #region TabAppearance

        /// <summary>
        /// Returns or sets the appearance used for tab elements not associated with the active tab or hot-tracked tab. (read/write)
        /// </summary>
        public MonoAppearanceBase TabAppearance
        {
            get
            {
                if (this.m_tabAppearanceHolder == null)
                {
                    this.m_tabAppearanceHolder = new MonoAppearanceHolder();
                    this.m_tabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                if (this.Manager != null)
                    this.m_tabAppearanceHolder.Collection = this.Manager.Appearances;

                return this.m_tabAppearanceHolder.Appearance;
            }
            set
            {
                if (this.m_tabAppearanceHolder == null || !this.m_tabAppearanceHolder.HasAppearance || value != this.m_tabAppearanceHolder.Appearance)
                {
                    if (this.m_tabAppearanceHolder == null)
                    {
                        this.m_tabAppearanceHolder = new MonoAppearanceHolder();
                        this.m_tabAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    if (this.Manager != null)
                        this.m_tabAppearanceHolder.Collection = this.Manager.Appearances;

                    this.m_tabAppearanceHolder.Appearance = value;
                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.TabAppearance);
                }
            }
        }

        /// <summary>
        /// Returns true if the <see cref="TabAppearance"/> property has been set and is not empty. (read only)
        /// </summary>
        /// <seealso cref="TabAppearance"/>
        public bool HasTabAppearance
        {
            get
            {
                return null != this.m_tabAppearanceHolder && this.m_tabAppearanceHolder.HasAppearance;
            }
        }

        #endregion //TabAppearance

        #region AllowClose

        /// <summary>
        /// Returns or sets a value that determines whether the tab content can be closed by the user. (read/write)
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If most tabs should not be closed, but a few should then it make sense
        /// to use a combination of this setting as well as the <see cref="MonoMdiTab.AllowClose"/> setting. 
        /// This is useful when working with custom mdi tabs since there  will 
        /// by default have this setting set to MonoDefaultableBoolean.Default. When working with custom tabs (those whose
        /// settings references the tabbed mdi manager's settings instance) this setting can control whether the tabs can be closed whereas
        /// the mdi tab can be used for closeability on non-custom tabs.
        /// </p>
        /// </remarks>
        /// <seealso cref="MonoMdiTabSettingsResolved.AllowClose"/>
        public MonoDefaultableBoolean AllowClose
        {
            get { return this.m_allowClose; }
            set
            {
                if (this.m_allowClose != value)
                {
                    // Validation runs only when the value changes. The stored value was validated
                    // on entry or is the initial Default, so an equal value needs no check.
                    // Casting an undefined integer to the enum reaches this throw.
                    if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_8", (int)value, typeof(MonoDefaultableBoolean));

                    this.m_allowClose = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.AllowClose);
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="AllowClose"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeAllowClose()
        {
            // MonoMdiTabSettingsResolved uses this as the test for "explicitly set on the tab",
            // not only for persistence.
            return this.AllowClose != MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the <see cref="AllowClose"/> property to its default value.
        /// </summary>
        public void ResetAllowClose()
        {
            // Goes through the setter, so a change notification is raised only if the value was
            // not already Default.
            this.AllowClose = MonoDefaultableBoolean.Default;
        }

        #endregion //AllowClose

        #region HotTrack

        /// <summary>
        /// Returns or sets a value that determines whether the tab under the mouse will highlight. (read/write)
        /// </summary>
        public MonoDefaultableBoolean HotTrack
        {
            get { return m_hotTrack; }
            set
            {
                if (this.m_hotTrack != value)
                {
                    if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_8", (int)value, typeof(MonoDefaultableBoolean));

                    this.m_hotTrack = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.HotTrack);
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="HotTrack"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeHotTrack()
        {
            return this.HotTrack != MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the <see cref="HotTrack"/> property to its default value.
        /// </summary>
        public void ResetHotTrack()
        {
            this.HotTrack = MonoDefaultableBoolean.Default;
        }

        #endregion //HotTrack

        #region AllowDrag

        /// <summary>
        /// Determines if tabs can be dragged by the end-user and whether they can be dragged across 
        /// tab groups. (read/write)
        /// </summary>
        public MonoMdiTabDragStyle AllowDrag
        {
            get { return m_allowDrag; }
            set
            {
                if (this.m_allowDrag != value)
                {
                    if (!Enum.IsDefined(typeof(MonoMdiTabDragStyle), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_8", (int)value, typeof(MonoMdiTabDragStyle));

                    this.m_allowDrag = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.AllowDrag);
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="AllowDrag"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeAllowDrag()
        {
            return this.AllowDrag != MonoMdiTabDragStyle.Default;
        }

        /// <summary>
        /// Resets the <see cref="AllowDrag"/> property to its default value.
        /// </summary>
        public void ResetAllowDrag()
        {
            this.AllowDrag = MonoMdiTabDragStyle.Default;
        }

        #endregion //AllowDrag

        #region TabCloseAction

        /// <summary>
        /// Determines the action taken when the Tab Close button is clicked. (read/write)
        /// </summary>
        public MonoMdiTabCloseAction TabCloseAction
        {
            get
            {
                return this.m_tabCloseAction;
            }
            set 
            {
                if (this.m_tabCloseAction != value)
                {
                    if (!Enum.IsDefined(typeof(MonoMdiTabCloseAction), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_8", (int)value, typeof(MonoMdiTabCloseAction));

                    this.m_tabCloseAction = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.TabCloseAction);
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="TabCloseAction"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeTabCloseAction()
        {
            return this.TabCloseAction != MonoMdiTabCloseAction.Default;
        }

        /// <summary>
        /// Resets the <see cref="TabCloseAction"/> property to its default value.
        /// </summary>
        public void ResetTabCloseAction()
        {
            this.TabCloseAction = MonoMdiTabCloseAction.Default;
        }

        #endregion //TabCloseAction

        #region TabWidth

        /// <summary>
        /// Returns or sets the width of the tabs. (read/write)
        /// </summary>
        /// <remarks>
        /// <p class="body"><i>Negative values are reserved and should not be used.</i></p>
        /// <b>TabWidth</b> contains the base width setting in pixels. The actual width can be
        /// different and can change such as when forms are floated to and from document mdi areas.
        /// It can also change when the width of a tab is explicitly set when the tabgroup is in
        /// fitted mode.
        /// <seealso cref="MonoTabbedMdiManager.SetTabWidth"/>
        /// <seealso cref="MonoTabGroup.TabWidth"/>
        /// </remarks>
        public int TabWidth
        {
            get
            {
                return this.m_tabWidth;
            }
            set
            {
                if (this.m_tabWidth != value)
                {
                    // -1 is the "not set" sentinel and is accepted; anything below it throws. Zero
                    // and all positive widths pass. Example: -1 is stored, -2 throws
                    // ArgumentOutOfRangeException.
                    if (value < TabWidthDefault)
                        throw new ArgumentOutOfRangeException("LE_V2_Exception_8", value, "LE_V2_Exception_27");

                    this.m_tabWidth = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.TabWidth);
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="TabWidth"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeTabWidth()
        {
            return this.TabWidth != TabWidthDefault;
        }

        /// <summary>
        /// Resets the <see cref="TabWidth"/> property to its default value.
        /// </summary>
        public void ResetTabWidth()
        {
            // Routed through the setter; -1 passes the range check because the check rejects only
            // values below it.
            this.TabWidth = TabWidthDefault;
        }

        #endregion //TabWidth

        #region DisplayFormIcon

        /// <summary>
		/// Determines whether forms' icons are displayed on the tabs.
		/// </summary>
		public MonoDefaultableBoolean DisplayFormIcon
		{
			get { return m_displayFormIcon; }
			set 
			{
                if (m_displayFormIcon != value)
                {
                    if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_8", (int)value, typeof(MonoDefaultableBoolean));

                    m_displayFormIcon = value;

                    this.NotifyPropChange(MonoTabbedMdiPropertyIds.DisplayFormIcon);
                }

			}
		}

        /// <summary>
        /// Determines whether the <see cref="DisplayFormIcon"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeDisplayFormIcon()
        {
            return this.DisplayFormIcon != MonoDefaultableBoolean.Default;
        }

        /// <summary>
        /// Resets the <see cref="DisplayFormIcon"/> property to its default value.
        /// </summary>
        public void ResetDisplayFormIcon()
        {
            this.DisplayFormIcon = MonoDefaultableBoolean.Default;
        }

        #endregion //DisplayFormIcon

        #region CloseButtonAlignment

        /// <summary>
		/// Determines where the close button will appear on the tab.
		/// </summary>
		public MonoTabCloseButtonAlignment CloseButtonAlignment
		{
			get
			{
                return this.m_closeButtonAlignment;
				
			}
			set
			{
				if (this.m_closeButtonAlignment != value)
				{
					if (!Enum.IsDefined(typeof(MonoTabCloseButtonAlignment), value))
						throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonAlignment));

                    this.m_closeButtonAlignment = value;

					this.NotifyPropChange(MonoTabbedMdiPropertyIds.CloseButtonAlignment);
				}
			}
		}
    
        /// <summary>
        /// Resets the <see cref="CloseButtonAlignment"/> property to its default value.
        /// </summary>
        public void ResetCloseButtonAlignment()
        {
            this.CloseButtonAlignment = MonoTabCloseButtonAlignment.Default;
        }

        /// <summary>
        /// Determines whether the <see cref="CloseButtonAlignment"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeCloseButtonAlignment()
        {
            // Reads the field directly; the getter returns the same field, so the result is
            // identical.
            return this.m_closeButtonAlignment != MonoTabCloseButtonAlignment.Default;
        }

        #endregion //CloseButtonAlignment

        #region CloseButtonVisibility

        /// <summary>
        /// Returns or sets a value that controls when the Tab Close button will be displayed. (read/write) 
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This setting is used to determine whether the close button will be displayed for
        /// tabs. The close button will never be displayed when the <see cref="MonoMdiTab.AllowClose"/>
        /// or <see cref="MonoMdiTabSettings.AllowClose"/> is set to <b>False</b>.
        /// </para>
        /// <para class="body">
        /// You can also determine whether an individual tab supports a close button by setting the
        /// value of the <b>AllowClose</b> property for
        /// <see cref="MonoMdiTab.Settings"/> or <see cref="MonoTabGroup.Settings"/>.
        /// </para>
        /// </remarks>
        public MonoTabCloseButtonVisibility CloseButtonVisibility
		{
			get
			{
				return this.m_closeButtonVisibility;
			}
			set
			{
				// Compares through the getter, which returns the field unchanged, so this behaves
				// like a field comparison.
				if (this.CloseButtonVisibility != value)
				{
				  if (!Enum.IsDefined(typeof(MonoTabCloseButtonVisibility), value))
						throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonVisibility));

					this.m_closeButtonVisibility = value;

					this.NotifyPropChange(MonoTabbedMdiPropertyIds.CloseButtonVisibility);
				}
			}
		}

        /// <summary>
        /// Determines whether the <see cref="CloseButtonVisibility"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeCloseButtonVisibility()
        {
            return this.CloseButtonVisibility != MonoTabCloseButtonVisibility.Default;
        }

        /// <summary>
        /// Resets the <see cref="CloseButtonVisibility"/> property to its default value.
        /// </summary>
        public void ResetCloseButtonVisibility()
        {
            this.CloseButtonVisibility = MonoTabCloseButtonVisibility.Default;
        }

        #endregion //CloseButtonVisibility

        #region Reset Methods (excluding ShouldSerialize / Reset for each property)

        #region ResetActiveTabAppearance

        /// <summary>
        /// Resets the <see cref="ActiveTabAppearance">ActiveTabAppearance</see> to its default (uninitialized) state.
        /// </summary>
        public void ResetActiveTabAppearance()
        {
            // Nothing is raised when no appearance is held. Notification happens only if there was
            // something to clear.
            if (this.HasActiveTabAppearance)
            {
                this.m_activeTabAppearanceHolder.Reset();
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.ActiveTabAppearance);
            }
        }

        #endregion //ResetActiveTabAppearance

        #region ResetHotTrackTabAppearance

        /// <summary>
        /// Resets the <see cref="HotTrackTabAppearance">HotTrackTabAppearance</see> to its default (uninitialized) state.
        /// </summary>
        public void ResetHotTrackTabAppearance()
        {
            if (this.HasHotTrackTabAppearance)
            {
                this.m_hotTrackTabAppearanceHolder.Reset();
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.HotTrackTabAppearance);
            }
        }

        #endregion //ResetHotTrackTabAppearance

        #region ResetSelectedTabAppearance

        /// <summary>
        /// Resets the <see cref="SelectedTabAppearance">SelectedTabAppearance</see> to its default (uninitialized) state.
        /// </summary>
        public void ResetSelectedTabAppearance()
        {
            if (this.HasSelectedTabAppearance)
            {
                this.m_selectedTabAppearanceHolder.Reset();
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.SelectedTabAppearance);
            }
        }

        #endregion //ResetSelectedTabAppearance

        #region ResetTabAppearance

        /// <summary>
        /// Resets the <see cref="TabAppearance">TabAppearance</see> to its default (uninitialized) state.
        /// </summary>
        public void ResetTabAppearance()
        {
            if (this.HasTabAppearance)
            {
                this.m_tabAppearanceHolder.Reset();
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.TabAppearance);
            }
        }

        #endregion //ResetTabAppearance

        #region Reset

        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void Reset()
        {
            // Each reset raises a change only for a property that was not already at its default,
            // so calling Reset on a fresh instance raises nothing.
            this.ResetActiveTabAppearance();
            this.ResetHotTrackTabAppearance();
            this.ResetTabAppearance();
            this.ResetSelectedTabAppearance();

            this.ResetTag();

            this.ResetAllowClose();
            this.ResetAllowDrag();
            this.ResetHotTrack();
            this.ResetTabCloseAction();
            this.ResetTabWidth();
            this.ResetDisplayFormIcon();
            this.ResetCloseButtonAlignment();
            this.ResetCloseButtonVisibility();
        }

        #endregion //Reset

        #endregion //Reset Methods

        #region ToString

		/// <summary>
		/// Returns an empty string.
		/// </summary>
		/// <returns>An empty string.</returns>
		public override string ToString()
		{
			// Returns an empty string rather than the type name.
			return string.Empty;
		}

        #endregion //ToString

        #region Base Class Overrides

        #region OnSubObjectPropChanged

        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Changes from an appearance are matched by reference against each holder's root
            // appearance and forwarded under that property's id. Only the first match is
            // forwarded, and only holders that currently have an appearance are tested. The base
            // handler runs in every case, matched or not.
            if (this.HasActiveTabAppearance && propChange.Source == this.m_activeTabAppearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.ActiveTabAppearance, propChange);
            else if (this.HasHotTrackTabAppearance && propChange.Source == this.m_hotTrackTabAppearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.HotTrackTabAppearance, propChange);
            else if (this.HasTabAppearance && propChange.Source == this.m_tabAppearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.TabAppearance, propChange);
            else if (this.HasSelectedTabAppearance && propChange.Source == this.m_selectedTabAppearanceHolder.RootAppearance)
                this.NotifyPropChange(MonoTabbedMdiPropertyIds.SelectedTabAppearance, propChange);

            base.OnSubObjectPropChanged(propChange);
        }

        #endregion //OnSubObjectPropChanged

        #region OnDispose

        // Must unhook the SubObjectPropChanged event.        
        /// <summary>
        /// Called when the object is disposed
        /// </summary>
        protected override void OnDispose()
        {
            // Clearing the owner first makes Manager return null for the rest of disposal.
            this.m_owner = null;

            if (this.m_activeTabAppearanceHolder != null)
            {
                // The handler is unhooked before Reset so any change raised while the holder
                // clears itself is not forwarded through this object during disposal.
                this.m_activeTabAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.m_activeTabAppearanceHolder.Reset();
                this.m_activeTabAppearanceHolder = null;
            }

            if (this.m_hotTrackTabAppearanceHolder != null)
            {
                this.m_hotTrackTabAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.m_hotTrackTabAppearanceHolder.Reset();
                this.m_hotTrackTabAppearanceHolder = null;
            }

            if (this.m_tabAppearanceHolder != null)
            {
                this.m_tabAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.m_tabAppearanceHolder.Reset();
                this.m_tabAppearanceHolder = null;
            }

            if (this.m_selectedTabAppearanceHolder != null)
            {
                this.m_selectedTabAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                this.m_selectedTabAppearanceHolder.Reset();
                this.m_selectedTabAppearanceHolder = null;
            }

            base.Dispose();
        }

        #endregion //OnDispose

        #endregion //Base Class Overrides
    }

    #endregion //MonoMdiTabSettings Class

    #region MonoMdiTabSettingsResolved Class

    /// <summary>
    /// Provides general tab settings for a given <see cref="MonoTabbedMdiManager"/> instance.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// The <b>MonoMdiTabSettingsResolved</b> is accessed indirectly via <see cref="MonoMdiTab"/>. Rather than getting a 
    /// property value from this object directly you would get the associated value from the
    /// <see cref="MonoMdiTab"/>'s <see cref="MonoMdiTab.SettingsResolved"/> property.
    /// </para>    
    /// </remarks>
    /// <seealso cref="MonoMdiTab.SettingsResolved"/>
    public class MonoMdiTabSettingsResolved
    {
        #region Member Variables

        private readonly MonoMdiTab m_tab;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// The tab is required because every resolved property reads it without a null check.
        /// </summary>
        public MonoMdiTabSettingsResolved(MonoMdiTab tab)
        {
            if (tab == null)
                throw new ArgumentNullException();

            this.m_tab = tab;
        }

        #endregion //Constructor

        #region AllowClose

        /// <summary>
        /// Returns a boolean value that indicates whether the user can close this document using the Close button.(read only)
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This is a read-only property.  It is based on the values of the <see cref="MonoMdiTab.AllowClose"/> property 
        /// and the <see cref="MonoMdiTabSettings.AllowClose"/> property of the MonoMdiTabSettings object. The MonoMdiTabSettings includes settings for both the <see cref="MonoMdiTab"/> as well as the MonoTabbedMdiManager.
        /// </para>
        /// </remarks>
        /// <seealso cref="MonoMdiTabSettings.AllowClose"/>
        public bool AllowClose
        {
            get
            {
                // Resolution order: an explicit tab setting wins, then the custom tab's own value,
                // then true. A tab setting counts only when it is not Default, which is what
                // ShouldSerializeAllowClose tests. Example: tab setting False on a custom tab
                // whose own AllowClose is true resolves to false.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeAllowClose())
                    return this.m_tab.Settings.AllowClose == MonoDefaultableBoolean.True;
                else if (this.m_tab.IsCustomTab)
                    return this.m_tab.CustomMdiTab.AllowClose;
                else
                    return true;
            }
        }

        #endregion //AllowClose

        #region HotTrack

        /// <summary>
        /// Returns a boolean value that indicates whether MDI tab appearance changes when you move 
        /// the mouse over it. (read only)
        /// </summary>
        public bool HotTrack
        {
            get
            {
                MonoDefaultableBoolean hotTrack = MonoDefaultableBoolean.Default;
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeHotTrack())
                    hotTrack = this.m_tab.Settings.HotTrack;
                else if (this.m_tab.IsCustomTab && this.m_tab.CustomMdiTab.HotTrack != MonoDefaultableBoolean.Default)
                    hotTrack = this.m_tab.CustomMdiTab.HotTrack;

                return hotTrack != MonoDefaultableBoolean.False;
            }
        }

        #endregion //HotTrack

        #region AllowDrag

        /// <summary>
        /// Determines whether <see cref="MonoMdiTab"/>s can be dragged by the end-user and whether they can be
        /// dragged across <see cref="MonoTabGroup"/>s. (read only)
        /// </summary>
        public MonoMdiTabDragStyle AllowDrag
        {
            get
            {
                // Without an explicit tab setting, dragging resolves to WithinAndAcrossGroups.
                // Custom tabs are not consulted here.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeAllowDrag())
                    return this.m_tab.Settings.AllowDrag;
                else
                    return MonoMdiTabDragStyle.WithinAndAcrossGroups;
            }
        }

        #endregion //AllowDrag

        #region TabCloseAction

        /// <summary>
        /// Returns a value indicating the action taken when the Tab Close button is clicked. (read only)
        /// </summary>
        public MonoMdiTabCloseAction TabCloseAction
        {
            get
            {
                // A custom tab always resolves to None, even when its settings hold an explicit
                // TabCloseAction. The explicit setting is consulted only for non-custom tabs, with
                // Close as the fallback.
                if (this.m_tab.IsCustomTab)
                    return MonoMdiTabCloseAction.None;
                else if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeTabCloseAction())
                    return this.m_tab.Settings.TabCloseAction;
                else
                    return MonoMdiTabCloseAction.Close;
            }
        }

        #endregion //TabCloseAction

        #region TabWidth

        /// <summary>
        /// Returns the width of the tabs. (read only)
        /// </summary>
        /// <remarks>
        /// <p class="body"><i>Negative values are reserved and should not be used.</i></p>
        /// <b>TabWidth</b> contains the base width setting in pixels. The actual width can be
        /// different and can change such as when forms are floated to and from document mdi areas.
        /// It can also change when the width of a tab is explicitly set when the tabgroup is in
        /// fitted mode.
        /// <seealso cref="MonoTabbedMdiManager.SetTabWidth"/>
        /// <seealso cref="MonoTabGroup.TabWidth"/>
        /// </remarks>
        public int TabWidth
        {
            get
            {
                // Same precedence as AllowClose: explicit tab setting, then custom tab, then -1.
                // -1 matches the TabWidthDefault sentinel in MonoMdiTabSettings.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeTabWidth())
                    return this.m_tab.Settings.TabWidth;
                else if (this.m_tab.IsCustomTab)
                    return this.m_tab.CustomMdiTab.TabWidth;
                else
                    return -1;
            }
        }

        #endregion //TabWidth

        #region DisplayFormIcon

        /// <summary>
        /// Determines whether forms' icons are displayed on the tabs. (read only)
        /// </summary>
        public bool DisplayFormIcon
        {
            get
            {
                // Icons are shown only when the tab explicitly sets True; Default and False both
                // resolve to false.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeDisplayFormIcon())
                    return this.m_tab.Settings.DisplayFormIcon == MonoDefaultableBoolean.True;
                else return false;
            }
        }

        #endregion //DisplayFormIcon

        #region CloseButtonAlignment

        /// <summary>
        /// Determines where the Close button appears on the tab. (read only)
        /// </summary>
        public MonoTabCloseButtonAlignment CloseButtonAlignment
        {
            get
            {
                // Without an explicit tab setting the button is placed AfterContent.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeCloseButtonAlignment())
                    return this.m_tab.Settings.CloseButtonAlignment;
                else
                    return MonoTabCloseButtonAlignment.AfterContent;
            }
        }

        #endregion //CloseButtonAlignment

        #region CloseButtonVisibility

        /// <summary>
        /// Determines whether tabs have a Close button. (read only)
        /// </summary>
        public MonoTabCloseButtonVisibility CloseButtonVisibility
        {
            get
            {
                // Without an explicit tab setting, visibility resolves to Always.
                if (this.m_tab.HasSettings && this.m_tab.Settings.ShouldSerializeCloseButtonVisibility())
                    return this.m_tab.Settings.CloseButtonVisibility;
                else
                    return MonoTabCloseButtonVisibility.Always;
            }
        }

        #endregion //CloseButtonVisibility
    }

    #endregion //MonoMdiTabSettingsResolved Class

} //namespace Allabex.Core.MonoControls.Mdi
