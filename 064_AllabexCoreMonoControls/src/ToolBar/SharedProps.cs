using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Properties that are shared to all instances created from the same root tool instance.
    /// An instance of <see cref="SharedProps"/> is shared by all tools
    /// created from cloning the same tool instance in the underlying
    /// <see cref="ToolInstances"/> collection.
    /// </summary>
    public sealed class SharedProps : ToolPropsBase, IToolsCollectionOwner
    {
        #region Private Vars

        /// <summary>
        /// Null until Initialize, InternalSetRootTool or Clone assigns it; Enabled and Visible skip
        /// pushing state to the widget while it is null.
        /// </summary>
        private ToolBase m_rootTool;
        private string m_category = String.Empty;
        /// <summary>
        /// Created lazily by ToolInstances, so a SharedProps that is never asked for its instances
        /// allocates no collection.
        /// </summary>
        private ToolsCollectionBase m_toolInstances;

        private string m_customizerDescription = String.Empty;

        private string m_customizerCaption = String.Empty;
        private string m_toolTipText = String.Empty;

        private string m_shortcutString = String.Empty;

        private int m_mergeOrder;
        private int m_priority;

        /// <summary>
        /// Defaults to true; the paired Initialized flag records whether the value was ever
        /// assigned, even when it was assigned the same value.
        /// </summary>
        private bool m_allowMultipleInstances = true;
        private bool m_allowMultipleInstancesInitialized;

        private bool m_enabled = true;

        private bool m_spring;

        private bool m_visible = true;
        private bool m_isShortcutCustomized;
        private bool m_showInCustomizer = true;
        /// <summary>
        /// Set only when ShowInCustomizer actually changes, unlike the AllowMultipleInstances flag,
        /// which is also set on an unchanged assignment.
        /// </summary>
        private bool m_showInCustomizerInitialized;

        private MenuMergeType m_mergeType = MenuMergeType.Default;

        private string m_accessibleName;
        private string m_accessibleDescription;
        private int m_metricsVersion;
        /// <summary>
        /// Slots are indexed by callers of Get/SetExtraSharedProps; the array is sized by the first
        /// call that reaches it and never grows afterwards.
        /// </summary>
        private object[] m_extraSharedProps;
        private string m_statusText = String.Empty;
        private string m_toolTipTextFormatted = String.Empty;
        private string m_toolTipTitle = String.Empty;
        private string m_descriptionOnMenu = String.Empty;
        private EventHandlerList m_events;

        #endregion Private Vars

        #region Constructor

        /// <summary>
        /// Internal so that only this assembly creates instances, typically through Clone or tool
        /// construction.
        /// </summary>
        internal SharedProps()
        {
        }

        #endregion

        #region Base class overrides

        #region ToolPropsBase

        #region Shortcut

        /// <summary>
        /// This pair is separate from m_shortcutString, which InitializeFrom copies and
        /// InitializeShortcutString sets; the Shortcut setter clears only this field.
        /// </summary>
        private Shortcut shortcut;
        private string shortcutString = String.Empty;

        /// <summary>
        /// Gets or sets the shortcut associated with this tool.
        /// </summary>
        public Shortcut Shortcut
        {
            get
            {
                return this.shortcut;
            }
            set
            {
                // Runs before the equality check, so even assigning the current shortcut goes
                // through ResetCustomizedShortcut.
                ResetCustomizedShortcut();

                if (value == this.shortcut)
                    return;

                this.VerifyCanBeModified();

                this.shortcut = value;

                this.NotifyPropChange(PropertyIds.Shortcut);

                // Cleared after the change notification, so handlers of that notification still
                // see the old cached string.
                this.shortcutString = String.Empty;
            }
        }
        #endregion

        #endregion

        #endregion Base class overrides

        #region Properties

        #region Public Properties

        #region AccessibleDescription

        public string AccessibleDescription
        {
            get
            {
                return this.m_accessibleDescription;
            }
            set
            {
                if (value != m_accessibleDescription)
                {
                    this.VerifyCanBeModified();
                    this.m_accessibleDescription = value;
                    this.NotifyPropChange(PropertyIds.AccessibleDescription);
                }
            }
        }

        #endregion AccessibleDescription

        #region AccessibleName

        public string AccessibleName
        {
            get
            {
                return this.m_accessibleName;
            }
            set
            {
                if (value != m_accessibleName)
                {
                    this.VerifyCanBeModified();
                    this.m_accessibleName = value;
                    this.NotifyPropChange(PropertyIds.AccessibleName);
                }
            }
        }

        #endregion AccessibleName

        #region AllowMultipleInstances

        /// <summary>
        /// Gets or sets a value that indicates if this tool allows multiple instances.
        /// Default value is true.
        /// </summary>
        public bool AllowMultipleInstances
        {
            get
            {
                return m_allowMultipleInstances;
            }
            set
            {
                if (value != m_allowMultipleInstances)
                {
                    VerifyCanBeModified();

                    this.m_allowMultipleInstances = value;
                    // Marked as initialized whether or not the value changed, so an explicit
                    // assignment is recorded even when it equals the default.
                    this.m_allowMultipleInstancesInitialized = true;

                    // Switching to a single instance asks for extra instances to be removed while
                    // one is kept; switching back to true removes nothing.
                    if (!m_allowMultipleInstances)
                        RemoveToolInstancesHelper(true);

                    NotifyPropChange(PropertyIds.AllowMultipleInstances);
                }
                else
                {
                    this.m_allowMultipleInstancesInitialized = true;
                }
            }
        }
        #endregion AllowMultipleInstances

        #region Category

        /// <summary>
        /// Gets or sets the category of this tool.
        /// </summary>
        [Localizable(true)]
        [TypeConverter(typeof(CategoryTypeConverter))]
        public string Category
        {
            get { return m_category; }
            set
            {
                if (m_category != value)
                {
                    VerifyCanBeModified();

                    m_category = value;
                    NotifyPropChange(PropertyIds.Category);
                }
            }
        }
        #endregion Category

        #region CustomizerDescription

        /// <summary>
        /// Gets or sets the description of this tool that's displayed in the
        /// tool customizer dialog.
        /// </summary>
        [Localizable(true)]
        public string CustomizerDescription
        {
            get { return m_customizerDescription; }
            set
            {
                if (m_customizerDescription != value)
                {
                    VerifyCanBeModified();
                    m_customizerDescription = value;
                    NotifyPropChange(PropertyIds.CustomizerDescription);
                }
            }
        }

        #endregion CustomizerDescription

        #region CustomizerCaption

        /// <summary>
        /// Gets or sets the caption of this <see cref="ToolBase"/> that's displayed in the tool customizer dialog.
        /// </summary>
        [Localizable(true)]
        public string CustomizerCaption
        {
            get { return m_customizerCaption; }
            set
            {
                if (m_customizerCaption != value)
                {
                    VerifyCanBeModified();
                    m_customizerCaption = value;
                    NotifyPropChange(PropertyIds.CustomizerCaption);
                }
            }
        }

        #endregion CustomizerCaption

        #region DescriptionOnMenu

        /// <summary>
        /// Gets or sets the description shown on menus.
        /// </summary>
        public string DescriptionOnMenu
        {
            get
            {
                return this.m_descriptionOnMenu;
            }
            set
            {
                if (this.m_descriptionOnMenu != value)
                {
                    this.VerifyCanBeModified();
                    this.m_descriptionOnMenu = value;
                    this.NotifyPropChange(PropertyIds.DescriptionOnMenu);
                }
            }
        }

        #endregion DescriptionOnMenu

        #region Enabled

        /// <summary>
        /// Gets or sets a value that indicates if this tool is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                if (value != m_enabled)
                {
                    VerifyCanBeModified();
                    m_enabled = value;

                    // The widget is updated directly so its sensitivity follows the shared flag
                    // without waiting for a notification handler.
                    if (this.RootTool != null)
                    {
                        this.RootTool.Widget.Sensitive = value;
                    }

                    NotifyPropChange(PropertyIds.Enabled);
                }
            }
        }

        #endregion Enabled

        #region MergeOrder

        /// <summary>
        /// Gets or sets a value that indicates the order in which this tool is merged
        /// with other tools in the same collection.
        /// </summary>
        public int MergeOrder
        {
            get { return m_mergeOrder; }
            set
            {
                if (value != m_mergeOrder)
                {
                    VerifyCanBeModified();
                    m_mergeOrder = value;
                    NotifyPropChange(PropertyIds.MergeOrder);
                }
            }
        }

        #endregion MergeOrder

        #region Priority

        /// <summary>
        /// Gets or sets the priority of this <see cref="ToolBase"/>.
        /// </summary>
        public int Priority
        {
            get { return m_priority; }
            set
            {
                if (value != m_priority)
                {
                    VerifyCanBeModified();
                    m_priority = value;
                    NotifyPropChange(PropertyIds.Priority);
                }
            }
        }

        #endregion Priority

        #region RootTool

        /// <summary>
        /// Gets the ToolBase for this SharedProps instance.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public ToolBase RootTool
        {
            get { return m_rootTool; }
        }

        #endregion RootTool

        #region ShowInCustomizer

        /// <summary>
        /// Gets or sets a value that indicates if a <see cref="ToolBase"/> appears in the
        /// Tool Customizer dialog.
        /// </summary>
        public bool ShowInCustomizer
        {
            get { return m_showInCustomizer; }
            set
            {
                if (value != m_showInCustomizer)
                {
                    VerifyCanBeModified();
                    m_showInCustomizer = value;
                    this.m_showInCustomizerInitialized = true;
                    NotifyPropChange(PropertyIds.ShowInCustomizer);
                }
            }
        }

        #endregion ShowInCustomizer

        #region Spring

        /// <summary>
        /// Gets or sets a value that indicates if this tool causes following items to be
        /// right justified on toolbars and menus
        /// </summary>
        public bool Spring
        {
            get { return m_spring; }
            set
            {
                if (value != m_spring)
                {
                    VerifyCanBeModified();
                    m_spring = value;
                    NotifyPropChange(PropertyIds.Spring);
                }
            }
        }

        #endregion Spring

        #region StatusText

        /// <summary>
        /// This text appears in the status bar when this <see cref="ToolBase"/> is focused by the mouse or a key.
        /// </summary>
        [Localizable(true)]
        public string StatusText
        {
            get { return this.m_statusText; }
            set
            {
                if (value != m_statusText)
                {
                    VerifyCanBeModified();
                    m_statusText = value;
                    NotifyPropChange(PropertyIds.StatusText);
                }
            }
        }

        #endregion StatusText

        #region ToolInstances

        /// <summary>
        /// A collection of <see cref="ToolBase"/> instances that are cloned from this
        /// SharedProps instance.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public ToolsCollectionBase ToolInstances
        {
            get
            {
                // Lazily created with this object as owner, so the IToolsCollectionOwner answers
                // below govern the collection, which reports itself read-only.
                if (this.m_toolInstances == null)
                    this.m_toolInstances = new ToolsCollectionBase(this);

                return this.m_toolInstances;
            }
        }

        #endregion ToolInstances

        #region ToolTipText

        /// <summary>
        /// Gets or sets the text that appears in the tool-tip that's displayed for this <see cref="ToolBase"/>.
        /// </summary>
        [Localizable(true)]
        public string ToolTipText
        {
            get { return m_toolTipText; }
            set
            {
                if (m_toolTipText != value)
                {
                    VerifyCanBeModified();
                    m_toolTipText = value;
                    NotifyPropChange(PropertyIds.ToolTipText);
                }
            }
        }

        #region ToolTipTextFormatted

        /// <summary>
        /// Text to display in formatted tooltips
        /// </summary>
        [Localizable(true)]
        public string ToolTipTextFormatted
        {
            get { return this.m_toolTipTextFormatted; }
            set
            {
                if (this.m_toolTipTextFormatted != value)
                {
                    this.VerifyCanBeModified();
                    this.m_toolTipTextFormatted = value;
                    NotifyPropChange(PropertyIds.ToolTipTextFormatted);
                }
            }
        }

        #endregion ToolTipTextFormatted

        #region ToolTipTitle

        /// <summary>
        /// The Title for formatted tooltips
        /// </summary>
        [Localizable(true)]
        public string ToolTipTitle
        {
            get { return this.m_toolTipTitle; }
            set
            {
                if (this.m_toolTipTitle != value)
                {
                    this.VerifyCanBeModified();
                    this.m_toolTipTitle = value;
                    NotifyPropChange(PropertyIds.ToolTipTitle);
                }
            }
        }

        #endregion ToolTipTitle

        #endregion ToolTipText

        #region Visible

        /// <summary>
        /// Gets or sets a value that indicates if the tool is visible
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                if (value != m_visible)
                {
                    VerifyCanBeModified();

                    m_visible = value;

                    if (this.RootTool != null)
                    {
                        // NoShowAll is set together with Visible so that a later ShowAll on a
                        // parent container does not show a hidden tool again.
                        this.RootTool.Widget.NoShowAll = !value;
                        this.RootTool.Widget.Visible = value;
                    }

                    NotifyPropChange(PropertyIds.Visible);
                }
            }
        }

        #endregion Visible

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Returns the event handler list.
        /// </summary>
        internal EventHandlerList Events
        {
            get
            {
                if (null == this.m_events)
                    this.m_events = new EventHandlerList();

                return this.m_events;
            }
        }

        /// <summary>
        /// Returns true if an event handler list has been allocated.
        /// </summary>
        internal bool HasEvents
        {
            get
            {
                return null != this.m_events;
            }
        }

        /// <summary>
        /// A counter that BumpMetricsVersion increments; callers can compare a stored value with it
        /// to tell whether metrics changed.
        /// </summary>
        internal int MetricsVersion
        {
            get
            {
                return this.m_metricsVersion;
            }
        }

        /// <summary>
        /// Returns true if the Shortcut is customized.
        /// </summary>
        internal bool IsShortcutCustomized
        {
            get
            {
                return this.m_isShortcutCustomized;
            }
        }

        #endregion Internal Properties

        #region Overriden Properties

        #region ToolPropsBase Abstract Overrides

        /// <summary>
        /// Forward declare Tool property
        /// </summary>
        protected internal override ToolBase Tool
        {
            get
            {
                return this.m_rootTool;
            }
        }

        /// <summary>
        /// Forward declare ToolbarsManager property
        /// </summary>
        protected internal override ToolbarsManager ToolbarsManager
        {
            get
            {
                return this.m_rootTool == null
                    ? null
                    : this.m_rootTool.ToolbarsManager;
            }
        }

        #endregion ToolPropsBase Abstract Overrides

        #region IToolsCollectionOwner Members

        #region ToolbarsManager

        /// <summary>
        /// Returns the ToolbarsManager to which this item collection belongs.
        /// </summary>
        ToolbarsManager IToolsCollectionOwner.ToolbarsManager
        {
            get
            {
                return this.m_rootTool != null
                    ? this.m_rootTool.ToolbarsManager
                    : null;
            }
        }
        #endregion ToolbarsManager

        #region Object

        object IToolsCollectionOwner.Object
        {
            get { return this; }
        }

        #endregion Object

        #endregion IToolsCollectionOwner Members

        #endregion Overriden Properties

        #endregion Properties

        #region Methods

        #region Public Methods

        #region ResetAccessibleDescription
        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="AccessibleDescription"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAccessibleDescription()
        {
            // Null and empty both count as default, matching ResetAccessibleDescription, which
            // assigns null.
            return !String.IsNullOrEmpty(this.m_accessibleDescription);
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAccessibleDescription()
        {
            this.AccessibleDescription = null;
        }
        #endregion ResetAccessibleDescription

        #region ResetAccessibleName

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="AccessibleName"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAccessibleName()
        {
            return !String.IsNullOrEmpty(this.m_accessibleName);
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAccessibleName()
        {
            this.AccessibleName = null;
        }

        #endregion ResetAccessibleName

        #region Reset Category

        /// <summary>
        /// Resets <see cref="Category"/> to its default value.
        /// </summary>
        public void ResetCategory()
        {
            this.Category = String.Empty;
        }
        #endregion Reset Category

        #region ResetCustomizerDescription

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCustomizerDescription()
        {
            this.CustomizerDescription = String.Empty;
        }

        #endregion ResetCustomizerDescription

        #region ResetCustomizerCaption

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCustomizerCaption()
        {
            this.CustomizerCaption = String.Empty;
        }

        #endregion ResetCustomizerCaption

        #region ResetDescriptionOnMenu
        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDescriptionOnMenu()
        {
            this.DescriptionOnMenu = String.Empty;
        }
        #endregion ResetDescriptionOnMenu

        #region ResetEnabled

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="Enabled"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEnabled()
        {
            bool defaultEnabled = true;
            return this.m_enabled != defaultEnabled;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetEnabled()
        {
            this.Enabled = true;
        }
        #endregion ResetEnabled

        #region ResetMergeOrder

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="MergeOrder"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMergeOrder()
        {
            return this.m_mergeOrder != 0;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetMergeOrder()
        {
            this.MergeOrder = 0;
        }

        #endregion ResetMergeOrder

        #region ResetPriority

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="Priority"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePriority()
        {
            // Any value other than the reset value 0 is serialized.
            return this.m_priority != 0;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPriority()
        {
            this.Priority = 0;
        }

        #endregion ResetPriority

        #region ResetSpring

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="Spring"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSpring()
        {
            // Written out only when true, since false is the value ResetSpring restores.
            return this.m_spring == true;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetSpring()
        {
            this.Spring = false;
        }

        #endregion ResetSpring

        #region ResetStatusText
        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="StatusText"/> property should be serialized.</returns>
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        public bool ShouldSerializeStatusText( )
        {
            // Null and empty both count as default, although the field starts as String.Empty and
            // ResetStatusText assigns null.
            return ! String.IsNullOrEmpty(this.m_statusText);
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [ EditorBrowsable( EditorBrowsableState.Advanced ) ]
        public void ResetStatusText( )
        {
            // Leaves the field null rather than String.Empty, which is its initial value.
            this.StatusText = null;
        }
        #endregion ResetStatusText

        #region ResetToolTipText

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolTipText()
        {
            this.ToolTipText = String.Empty;
        }

        #endregion ResetToolTipText

        #region ResetToolTipTextFormatted

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolTipTextFormatted()
        {
            this.ToolTipTextFormatted = String.Empty;
        }

        #endregion ResetToolTipTextFormatted

        #region ResetToolTipTitle

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolTipTitle()
        {
            this.ToolTipTitle = String.Empty;
        }

        #endregion ResetToolTipTitle

        #region ResetVisible

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="Visible"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisible()
        {
            bool defaultVisible = true;
            return this.m_visible != defaultVisible;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetVisible()
        {
            this.Visible = true;
        }

        #endregion ResetVisible

        #region Reset

        /// <summary>
        /// Resets all properties to their default values
        /// </summary>
        public override void Reset()
        {
            // Base properties are reset first; each reset goes through its public setter, so every
            // value that changes raises its own notification.
            base.Reset();

            this.ResetAccessibleDescription();
            this.ResetAccessibleName();
            this.ResetCategory();
            this.ResetCustomizerDescription();
            this.ResetCustomizerCaption();
            this.ResetEnabled();
            this.ResetMergeOrder();
            this.ResetPriority();
            this.ResetSpring();
            this.ResetToolTipText();
            this.ResetVisible();
            this.ResetToolTipTextFormatted();
            this.ResetToolTipTitle();
            this.ResetDescriptionOnMenu();
            this.ResetStatusText();
        }
        #endregion Reset

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Called after tool instance has been set.
        /// </summary>
        internal override void Initialize(ToolBase localTool)
        {
            // The root is stored before the base initialization runs, so the base code can already
            // see it through Tool and ToolbarsManager.
            this.m_rootTool = localTool;
            base.Initialize(localTool);
        }

        internal void BumpMetricsVersion( )
        {
            this.m_metricsVersion++;
        }

        /// <summary>
        /// Clones this SharedProps object and assigns the specified Tool to the Clone's
        /// root tool member.
        /// </summary>
        /// <param name="tool">
        /// The tool to assign to the newly created SharedProps clone.
        /// </param>
        /// <returns>The newly created SharedProps object</returns>
        internal SharedProps Clone(ToolBase tool)
        {
            // The root tool is set before the copy, so the clone already knows its tool while
            // values are copied. Fields are copied directly, so no change notifications are
            // raised.
            SharedProps clone = new SharedProps();
            clone.InternalSetRootTool(tool);
            clone.InitializeFrom(this);
            return clone;
        }

        internal object GetExtraSharedProps(int extraSharedPropsIndex, int totalExtraSharedProps)
        {
            // The array is sized by the first caller; a later caller passing a larger total still
            // gets the original length, and indices beyond it return null.
            if (m_extraSharedProps == null)
                m_extraSharedProps = new object[totalExtraSharedProps];

            // Example: with a length of 3, index 3 or -1 returns null instead of throwing.
            return extraSharedPropsIndex < 0 || extraSharedPropsIndex > m_extraSharedProps.Length - 1
                ? null
                : m_extraSharedProps[extraSharedPropsIndex];
        }

        /// <summary>
        /// Sets the [private] <see cref="RootTool"/> member variable to the
        /// specified <see cref="ToolBase"/> object instance.
        /// </summary>
        /// <param name="rootTool">The object to set the m_rootTool member variable to.</param>
        internal void InternalSetRootTool(ToolBase rootTool)
        {
            this.m_rootTool = rootTool;
        }


        /// <summary>
        /// Copies the property values of the specified Props object into this instance.
        /// </summary>
        /// <param name="sourceProps">Props object to copy property values from.</param>
        internal void InitializeFrom(SharedProps sourceProps)
        {
            base.InitializeFrom(sourceProps);

            // Fields are copied without setters, so no VerifyCanBeModified checks and no
            // notifications happen. Shortcut, m_toolInstances, m_events and the extra props are
            // not copied.
            this.m_category = sourceProps.m_category;
            this.m_customizerDescription = sourceProps.m_customizerDescription;
            this.m_customizerCaption = sourceProps.m_customizerCaption;
            this.m_toolTipText = sourceProps.m_toolTipText;

            this.m_shortcutString = sourceProps.m_shortcutString;

            this.m_mergeOrder = sourceProps.m_mergeOrder;
            this.m_priority = sourceProps.m_priority;
            this.m_allowMultipleInstances = sourceProps.m_allowMultipleInstances;
            this.m_allowMultipleInstancesInitialized = sourceProps.m_allowMultipleInstancesInitialized;
            this.m_enabled = sourceProps.m_enabled;
            this.m_spring = sourceProps.m_spring;
            this.m_visible = sourceProps.m_visible;
            this.m_isShortcutCustomized = sourceProps.m_isShortcutCustomized;

            this.m_showInCustomizer = sourceProps.m_showInCustomizer;
            this.m_showInCustomizerInitialized = sourceProps.m_showInCustomizerInitialized;

            this.m_mergeType = sourceProps.m_mergeType;

            this.m_accessibleName = sourceProps.m_accessibleName;
            this.m_accessibleDescription = sourceProps.m_accessibleDescription;
            this.m_toolTipTextFormatted = sourceProps.m_toolTipTextFormatted;
            this.m_toolTipTitle = sourceProps.m_toolTipTitle;
            this.m_descriptionOnMenu = sourceProps.m_descriptionOnMenu;
            this.m_statusText = sourceProps.m_statusText;
        }


        /// <summary>
        /// Used internally to set the ToolShortcut string.
        /// </summary>
        internal void InitializeShortcutString(string text)
        {
            m_shortcutString = text;
        }

        internal void RemoveToolInstancesHelper( bool leaveOneInstance )
        {
        }

        internal void ResetCustomizedShortcut()
        {
        }

        internal void SetExtraSharedProps(object extraSharedProps, int extraSharedPropsIndex, int totalExtraSharedProps)
        {
            if (this.m_extraSharedProps == null)
                this.m_extraSharedProps = new object[totalExtraSharedProps];

            // Out-of-range indices are silently ignored, matching the null result from
            // GetExtraSharedProps.
            if (extraSharedPropsIndex < 0 || extraSharedPropsIndex > this.m_extraSharedProps.Length - 1)
                return;

            this.m_extraSharedProps[extraSharedPropsIndex] = extraSharedProps;
        }

        #endregion Internal Methods

        #region IToolsCollectionOwner interface methods

        #region AllowEmptyKeysInCollection

        bool IToolsCollectionOwner.AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection )
        {
            return false;
        }

        #endregion AllowEmptyKeysInCollection

        #region CloneToolsWhenAddedToCollection

        bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection )
        {
            return false;
        }

        #endregion CloneToolsWhenAddedToCollection

        #region CollectionIsReadOnly

        bool IToolsCollectionOwner.CollectionIsReadOnly( ToolsCollectionBase toolsCollection )
        {
            // Reports the instances collection as read-only to its owner checks.
            return true;
        }

        #endregion CollectionIsReadOnly

        #region OnToolAddedToCollection

        void IToolsCollectionOwner.OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
        {
        }

        #endregion OnToolAddedToCollection

        #region OnBeforeToolRemovedFromCollection

        void IToolsCollectionOwner.OnBeforeToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
        {
        }

        #endregion OnBeforeToolRemovedFromCollection

        #region OnToolRemovedFromCollection

        void IToolsCollectionOwner.OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
        {
        }

        #endregion OnToolRemovedFromCollection

        #region CanAddTool

        bool IToolsCollectionOwner.CanAddTool( ToolBase tool, ToolsCollectionBase toolsCollection )
        {
            // Null tools are the only ones rejected here.
            return null != tool;
        }

        #endregion CanAddTool

        #endregion IToolsCollectionOwner interface methods

        #endregion Methods
        #region CategoryTypeConverter

        /// <summary>
        /// Dropdown type converter for <see cref="SharedProps.Category"/>
        /// property
        /// </summary>
        internal class CategoryTypeConverter : StringConverter
        {
            #region GetStandardValuesSupported

            /// <summary>
            /// Returns true to indicate it supports values list
            /// </summary>
            /// <param name="context"> Context information. </param>
            /// <returns> Always returns true. </returns>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            #endregion GetStandardValuesSupported

            #region GetStandardValues

            /// <summary>
            /// Returns a values list
            /// </summary>
            /// <param name="context"> Context information. </param>
            /// <returns> Standard values collection. </returns>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                SharedProps props = context.Instance as SharedProps;
                if (props != null)
                {
                    ToolbarsManager manager = props.ToolbarsManager;
                    if (manager != null)
                    {
                        // The list starts empty, so whenever a manager exists the dropdown offers
                        // no values; without a manager the base converter's values are used.
                        List<string> categories = new List<string>();

                        categories.Sort( StringComparer.CurrentCultureIgnoreCase );
                        return new StandardValuesCollection(categories);
                    }
                }

                return base.GetStandardValues(context);
            }

            #endregion GetStandardValues
        }

        #endregion CategoryTypeConverter
    }
}
