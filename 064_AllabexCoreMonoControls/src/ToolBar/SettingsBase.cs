using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Base class for objects that contain the settings of a Tool which is derived from Tool
    /// </summary>
    public abstract class SettingsBase : Shared.SubObjectBase
    {
        #region Private Vars

        /// <summary>
        /// The owner may be a ToolbarsManager, a ToolBase, an IToolsCollectionOwner or null;
        /// ToolbarsManager resolves the manager from it.
        /// </summary>
        private object m_owner;
        private MonoAppearanceHolder m_appearanceHolder = null;
        private MonoAppearanceHolder m_editAppearanceHolder = null;
        private MonoAppearanceHolder m_hotTrackAppearanceHolder = null;
        private MonoAppearanceHolder m_pressedAppearanceHolder = null;
        private MonoAppearanceHolder m_toolAppearanceHolder = null;
        private ToolDisplayStyle m_toolDisplayStyle = ToolDisplayStyle.Default;
        private MonoDefaultableBoolean m_useLargeImages = MonoDefaultableBoolean.Default;
        private MonoDefaultableBoolean m_showToolTips = MonoDefaultableBoolean.Default;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner instance</param>
        internal SettingsBase(object owner)
        {
            m_owner = owner;
        }

        #region Public Properties

        /// <summary>
        /// Returns or sets the object that determines the object's appearance.
        /// </summary>
        public MonoAppearanceBase Appearance
        {
            get
            {
                if (null == m_appearanceHolder)
                {
                    m_appearanceHolder = new MonoAppearanceHolder();
                    m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_appearanceHolder.Appearance;
            }
            set
            {
                // A new appearance is accepted when no holder exists, none is set yet, or a
                // different instance is given; unlike the enum settings, appearance setters here
                // do not call VerifyCanBeModified.
                if (null == m_appearanceHolder ||
                    !m_appearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_appearanceHolder.Appearance)))
                {
                    if (null == m_appearanceHolder)
                    {
                        m_appearanceHolder = new MonoAppearanceHolder();
                        m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_appearanceHolder.Appearance = value;

					this.NotifyPropChange(PropertyIds.Appearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the object's appearance is set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAppearance
        {
            get
            {
                return null != m_appearanceHolder && m_appearanceHolder.HasAppearance;
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the object's edit appearance.
		/// </summary>
		public MonoAppearanceBase EditAppearance
        {
            get
            {
                if (null == m_editAppearanceHolder)
                {
                    m_editAppearanceHolder = new MonoAppearanceHolder();
                    m_editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_editAppearanceHolder.Appearance;
            }
            set
            {
                if (null == m_editAppearanceHolder ||
                    !m_editAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_editAppearanceHolder.Appearance)))
                {
                    if (null == m_editAppearanceHolder)
                    {
                        m_editAppearanceHolder = new MonoAppearanceHolder();
                        m_editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_editAppearanceHolder.Appearance = value;

					this.NotifyPropChange(PropertyIds.EditAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the toolbar's edit appearance is set.
		/// </summary>
		/// <seealso cref="EditAppearance"/>
        public bool HasEditAppearance
        {
            get
            {
                return null != m_editAppearanceHolder && m_editAppearanceHolder.HasAppearance;
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the toolbar's hot track appearance.
		/// </summary>
		public MonoAppearanceBase HotTrackAppearance
        {
            get
            {
                if (null == m_hotTrackAppearanceHolder)
                {
                    m_hotTrackAppearanceHolder = new MonoAppearanceHolder();
                    m_hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_hotTrackAppearanceHolder.Appearance;
            }
            set
            {
                if (null == m_hotTrackAppearanceHolder ||
                    !m_hotTrackAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_hotTrackAppearanceHolder.Appearance)))
                {
                    if (null == m_hotTrackAppearanceHolder)
                    {
                        m_hotTrackAppearanceHolder = new MonoAppearanceHolder();
                        m_hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_hotTrackAppearanceHolder.Appearance = value;

                    this.NotifyPropChange(PropertyIds.HotTrackAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the toolbar's hot track appearance is set.
		/// </summary>
		/// <seealso cref="HotTrackAppearance"/>
        public bool HasHotTrackAppearance
        {
            get
            {
                return null != m_hotTrackAppearanceHolder && m_hotTrackAppearanceHolder.HasAppearance;
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the object's pressed appearance.
		/// </summary>
		public MonoAppearanceBase PressedAppearance
        {
            get
            {
                if (null == m_pressedAppearanceHolder)
                {
                    m_pressedAppearanceHolder = new MonoAppearanceHolder();
                    m_pressedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_pressedAppearanceHolder.Appearance;
            }
            set
            {
                if (null == m_pressedAppearanceHolder ||
                    !m_pressedAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_pressedAppearanceHolder.Appearance)))
                {
                    if (null == m_pressedAppearanceHolder)
                    {
                        m_pressedAppearanceHolder = new MonoAppearanceHolder();
                        m_pressedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_pressedAppearanceHolder.Appearance = value;

					this.NotifyPropChange(PropertyIds.PressedAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the toolbar's pressed appearance is set.
		/// </summary>
		/// <seealso cref="PressedAppearance"/>
        public bool HasPressedAppearance
        {
            get
            {
                return null != m_pressedAppearanceHolder && m_pressedAppearanceHolder.HasAppearance;
            }
        }

        /// <summary>
        /// Determines whether tool tips will be displayed for the tools and menu items.
        /// </summary>
        public MonoDefaultableBoolean ShowToolTips
        {
            get
            {
                return m_showToolTips;
            }
            set
            {
                if (value != m_showToolTips)
                {
                    this.VerifyCanBeModified();

					// Enum.IsDefined rejects values cast from out-of-range integers, so only
					// declared members of MonoDefaultableBoolean can be stored.
					if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
						throw new InvalidEnumArgumentException();

                    m_showToolTips = value;

                    this.NotifyPropChange(PropertyIds.ShowToolTips);
                }
            }
        }

		/// <summary>
		/// Returns or sets the object that determines the settings for a tool in this toolbar.
		/// </summary>
		public MonoAppearanceBase ToolAppearance
        {
            get
            {
                if (null == m_toolAppearanceHolder)
                {
                    m_toolAppearanceHolder = new MonoAppearanceHolder();
                    m_toolAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return m_toolAppearanceHolder.Appearance;
            }
            set
            {
                if (null == m_toolAppearanceHolder ||
                    !m_toolAppearanceHolder.HasAppearance ||
                    (!object.ReferenceEquals(value, m_toolAppearanceHolder.Appearance)))
                {
                    if (null == m_toolAppearanceHolder)
                    {
                        m_toolAppearanceHolder = new MonoAppearanceHolder();
                        m_toolAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    m_toolAppearanceHolder.Appearance = value;

					this.NotifyPropChange(PropertyIds.ToolAppearance);
                }
            }
        }

		/// <summary>
		/// Returns true if the tool's appearance is set.
		/// </summary>
		/// <seealso cref="ToolAppearance"/>
        public bool HasToolAppearance
        {
            get
            {
                return null != m_toolAppearanceHolder && m_toolAppearanceHolder.HasAppearance;
            }
        }

        /// <summary>
        /// Returns the object associated with the toolbar.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolbarsManager ToolbarsManager
        {
            get
            {
                // A tool owner gives the manager of the collection the tool is in.
                if (m_owner is ToolbarsManager)
                    return (ToolbarsManager)m_owner;
                else if (m_owner is ToolBase)
                    return ((ToolBase)m_owner).ToolbarsManager;
                else if (m_owner is IToolsCollectionOwner)
                    return ((IToolsCollectionOwner)m_owner).ToolbarsManager;

                // Any owner other than the three known kinds yields null; in debug builds a
                // non-null owner of an unexpected type also fails this assertion.
                System.Diagnostics.Debug.Assert(null == m_owner, "Unexpected SettingsBase owner!");
                return null;
            }
        }

		/// <summary>
		/// Determines how the Tool will be displayed.
		/// </summary>
		public ToolDisplayStyle ToolDisplayStyle
        {
            get { return m_toolDisplayStyle; }
            set
            {
                if (value != m_toolDisplayStyle)
                {
                    this.VerifyCanBeModified();

					if (!Enum.IsDefined(typeof(ToolDisplayStyle), value))
						throw new InvalidEnumArgumentException();

                    m_toolDisplayStyle = value;

                    this.NotifyPropChange(PropertyIds.ToolDisplayStyle);
                }
            }
        }

		/// <summary>
		/// Determines whether images from the Tool's ImageList will be drawn using large or small icons. 
		/// </summary>
		public MonoDefaultableBoolean UseLargeImages
        {
            get { return m_useLargeImages; }
            set
            {
                if (value != m_useLargeImages)
                {
                    this.VerifyCanBeModified();

					if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
						throw new InvalidEnumArgumentException();

                    m_useLargeImages = value;

                    this.NotifyPropChange(PropertyIds.UseLargeImages);
                }
            }
        }

        /// <summary>
        /// Returns the object instance that 'owns' this SettingsBase derived object.
        /// </summary>
        internal object Owner
        {
            get { return m_owner; }
        }

        #endregion

        #region Protected/Internal Methods

        /// <summary>
        /// Invoked by the control when the object is being disposed of.
        /// </summary>
        protected override void OnDispose()
        {
            // Each holder is unsubscribed, reset and cleared before the base disposal runs, so no
            // appearance change can notify this object afterwards.
            this.DisposeAppearanceHolder(ref m_appearanceHolder);
            this.DisposeAppearanceHolder(ref m_editAppearanceHolder);
            this.DisposeAppearanceHolder(ref m_hotTrackAppearanceHolder);
            this.DisposeAppearanceHolder(ref m_pressedAppearanceHolder);
            this.DisposeAppearanceHolder(ref m_toolAppearanceHolder);

            base.OnDispose();
        }

        /// <summary>
        /// Invoked when a sub object has been modified.
        /// </summary>
        /// <param name="propChange">Contains information about the change</param>
		protected override void OnSubObjectPropChanged(Shared.PropChangeInfo propChange)
        {
            // Only holders that currently have an appearance are matched, checked in a fixed
            // order; the first whose root appearance is the change source names the notified
            // property.
            if (this.HasAppearance && ReferenceEquals(m_appearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.Appearance, propChange);
            else if (this.HasEditAppearance && ReferenceEquals(m_editAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.EditAppearance, propChange);
            else if (this.HasHotTrackAppearance && ReferenceEquals(m_hotTrackAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.HotTrackAppearance, propChange);
            else if (this.HasPressedAppearance && ReferenceEquals(m_pressedAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.PressedAppearance, propChange);
            else if (this.HasToolAppearance && ReferenceEquals(m_toolAppearanceHolder.RootAppearance, propChange.Source))
                this.NotifyPropChange(PropertyIds.ToolAppearance, propChange);
            else
            {
                // A change from a source that matches none of the holders is not forwarded; debug
                // builds report it here.
                System.Diagnostics.Debug.Fail("Unknown sub object");
            }
        }

        #endregion

        #region Public Methods

		#region ResetXXX Methods

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            if (this.HasAppearance)
            {
                m_appearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.Appearance);
            }
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		public void ResetEditAppearance()
        {
            if (this.HasEditAppearance)
            {
                m_editAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.EditAppearance);
            }
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetHotTrackAppearance()
        {
            if (this.HasHotTrackAppearance)
            {
                m_hotTrackAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.HotTrackAppearance);
            }
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		public void ResetPressedAppearance()
        {
            if (this.HasPressedAppearance)
            {
                m_pressedAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.PressedAppearance);
            }
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetShowToolTips()
        {
            this.ShowToolTips = MonoDefaultableBoolean.Default;
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		public void ResetToolAppearance()
        {
            if (this.HasToolAppearance)
            {
                m_toolAppearanceHolder.Reset();
                this.NotifyPropChange(PropertyIds.ToolAppearance);
            }
        }

		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolDisplayStyle()
        {
            this.ToolDisplayStyle = ToolDisplayStyle.Default;
        }


		/// <summary>
		/// Resets the settings back to their default values.
		/// </summary>
		public void ResetUseLargeImages()
        {
            this.UseLargeImages = MonoDefaultableBoolean.Default;
        }

		#endregion //ResetXXX Methods

        /// <summary>
        /// Resets the settings.
        /// </summary>
        public virtual void Reset()
        {
            // Appearances are reset only when set, so Reset on a fresh object creates no holders
            // and raises no appearance notifications.
            this.ResetAppearance();
            this.ResetEditAppearance();
            this.ResetHotTrackAppearance();
            this.ResetPressedAppearance();
            this.ResetTag();
            this.ResetToolAppearance();
            this.ResetToolDisplayStyle();
            this.ResetUseLargeImages();
            this.ResetShowToolTips();
        }

        #endregion

        #region Base class overrides /Overridables

		/// <summary>
		/// Returns an empty string
		/// </summary>
		/// <returns>An empty string</returns>
		public override string ToString()
		{
			// An empty string keeps settings objects from showing a type name where they are
			// displayed as text.
			return string.Empty;
		}

        #endregion

        #region Private Methods

        private void DisposeAppearanceHolder(ref MonoAppearanceHolder appearanceHolder)
        {
            if (null != appearanceHolder)
            {
                // The handler is removed before Reset so the reset does not raise a change back
                // into this object.
                appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

                appearanceHolder.Reset();
                appearanceHolder = null;
            }
        }

        #endregion

		#region Internal Methods

		/// <summary>
		/// Invoked by the control to initialize the object.
		/// </summary>
		/// <param name="owner">Owner instance</param>
        protected internal virtual void Initialize(object owner)
        {
			// The manager is checked under the old owner before the new owner is stored, so
			// holders are attached to the manager's appearance collection only on the change from
			// no manager to a manager.
			bool hadManager = null != this.ToolbarsManager;
            m_owner = owner;
			if (!hadManager && null != this.ToolbarsManager)
			{
				if (null != m_appearanceHolder)
				{
					m_appearanceHolder.Collection = this.ToolbarsManager.Appearances;
					// Holders created before a manager existed are given its appearance collection
					// here and stay subscribed exactly once.
					m_appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if (null != m_editAppearanceHolder)
				{
					m_editAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					m_editAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if (null != m_hotTrackAppearanceHolder)
				{
					m_hotTrackAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					m_hotTrackAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if (null != m_pressedAppearanceHolder)
				{
					m_pressedAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					m_pressedAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_pressedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if (null != m_toolAppearanceHolder)
				{
					m_toolAppearanceHolder.Collection = this.ToolbarsManager.Appearances;
					m_toolAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					m_toolAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
			}
        }

		internal void VerifyCanBeModified()
		{

		}

		#endregion //Internal Methods
    }
}
