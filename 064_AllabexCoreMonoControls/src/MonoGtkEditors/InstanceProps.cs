using System;
using System.ComponentModel;
using System.Runtime.Serialization; 
using System.Security.Permissions;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Encapsulation of <see cref="ToolBase"/> and sub-classes instance related properties.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class InstanceProps : ToolPropsBase, ISerializable
	{
		private ToolBase tool;
		private bool isFirstInGroup;
		private string buttonGroup = String.Empty;
		private bool recentlyUsed = true;
		private MonoDefaultableBoolean visible = MonoDefaultableBoolean.Default;
		private MonoDefaultableBoolean spring = MonoDefaultableBoolean.Default;
		private bool isFirstInGroupInitialized = false;
		private RibbonToolSize preferredSizeOnRibbon = RibbonToolSize.Default;
		private RibbonToolSize minimumSizeOnRibbon = RibbonToolSize.Default;

		#region Constructor

		internal InstanceProps( ToolBase tool )
		{
			this.tool = tool;

			// A null tool leaves IsFirstInGroup false until Initialize supplies a tool.
			if ( tool == null )
				return;

			isFirstInGroup = tool.DefaultIsFirstInGroup;
		}

		#endregion // Constructor
		
		#region ISerializable Implementation

		/// <summary>
		/// Deserialization restores no state. Every field keeps its declared initializer, for
		/// example RecentlyUsed true and ButtonGroup empty.
		/// </summary>
		private InstanceProps( SerializationInfo info, StreamingContext context )
		{
		}

		[SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
		#endregion //ISerializable Implementation

		#region Properties

		#region ButtonGroup

		/// <summary>
		/// Gets/sets the logical group that the ButtonTool or OptionSetTool or PopupControl object corresponds to.
		/// </summary>
		/// <remarks>
		/// <p class="body">When the button is rendered in a toolbar, buttons belonging to the same group are displayed slightly closer together and the preceding margin is removed.</p>
		/// </remarks>
		/// <seealso cref="IsFirstInGroup"/>
		/// <seealso cref="ButtonToolBase"/>
		/// <seealso cref="StateButtonToolBase"/>
		/// <seealso cref="OptionSetTool"/>
		/// <seealso cref="PopupControlContainerTool"/>
		/// <seealso cref="IsFirstInGroup"/>
		public string ButtonGroup
		{
			get
			{
				return this.buttonGroup;
			}
			set
			{
				// Null is normalized to empty, so the property never returns null. Assigning null
				// when the value is already empty counts as no change.
				if ( value == null )
					value = String.Empty;

				// The equality check comes before VerifyCanBeModified, so assigning an unchanged
				// value succeeds even when modification is not allowed.
				if ( value == this.buttonGroup )
					return;

				this.VerifyCanBeModified();

				this.buttonGroup = value;

				this.NotifyPropChange( PropertyIds.ButtonGroup );
			}
		}
		#endregion //ButtonGroup

		#region IsFirstInGroup
		/// <summary>
		/// Gets/sets whether the ButtonTool or OptionSetTool or PopupControl object marks the beginning of a new group when added to a toolbar.
		/// </summary>
		/// <value><b>True</b> if a separator should appear to the left of the tool. This works for both horizontal and vertical toolbars.</value>
		/// <seealso cref="ButtonGroup"/>
		/// <seealso cref="ButtonToolBase"/>
		/// <seealso cref="StateButtonToolBase"/>
		/// <seealso cref="OptionSetTool"/>
		/// <seealso cref="PopupControlContainerTool"/>
		/// <seealso cref="ButtonGroup"/>
		public bool IsFirstInGroup
		{
			get
			{
				return this.isFirstInGroup;
			}
			set
			{
				if ( value == this.isFirstInGroup )
					return;

				this.VerifyCanBeModified();

				this.isFirstInGroup = value;
				// The flag is set only when the value actually changes, because equal values
				// return early. Setting the same value as the tool default leaves the flag false,
				// so Initialize may still overwrite that value.
				this.isFirstInGroupInitialized = true;

				this.NotifyPropChange( PropertyIds.IsFirstInGroup );
			}
		}
		#endregion IsFirstInGroup

		#region MinimumSizeOnRibbon

		/// <summary>
		/// Gets/sets the minimum tool size within a <see cref="RibbonGroup"/> object.
		/// </summary>
		/// <value>A <see cref="RibbonToolSize"/> which indicates the minimum size of the button within the ribbon.</value>
		/// <seealso cref="PreferredSizeOnRibbon"/>
		/// <seealso cref="RibbonToolSize"/>
		/// <seealso cref="RibbonGroup"/>
		public RibbonToolSize MinimumSizeOnRibbon
		{
			get
			{
				return this.minimumSizeOnRibbon;
			}
			set
			{
				if ( value == this.minimumSizeOnRibbon )
					return;

				this.VerifyCanBeModified();

				// The range check runs after VerifyCanBeModified. If modification is not allowed,
				// that failure is raised first, even for an undefined value.
				if ( !Enum.IsDefined( typeof( RibbonToolSize ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( RibbonToolSize ) );

				this.minimumSizeOnRibbon = value;

				this.NotifyPropChange( PropertyIds.MinimumSizeOnRibbon );
			}
		}

		#endregion //MinimumSizeOnRibbon
		
		#region PreferredSizeOnRibbon

		/// <summary>
		/// Gets/sets the preferred tool size within a <see cref="RibbonGroup"/> object.
		/// </summary>
		/// <value>A <see cref="RibbonToolSize"/> which indicates the preferred size of the button within the ribbon.</value>
		/// <seealso cref="MinimumSizeOnRibbon"/>
		/// <seealso cref="RibbonToolSize"/>
		/// <seealso cref="RibbonGroup"/>
		public RibbonToolSize PreferredSizeOnRibbon
		{
			get
			{
				return this.preferredSizeOnRibbon;
			}
			set
			{
				if ( value == this.preferredSizeOnRibbon )
					return;

				this.VerifyCanBeModified();

				if ( !Enum.IsDefined( typeof( RibbonToolSize ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( RibbonToolSize ) );

				this.preferredSizeOnRibbon = value;

				this.NotifyPropChange( PropertyIds.PreferredSizeOnRibbon );
			}
		}
		
		#endregion //PreferredSizeOnRibbon

		#region RecentlyUsed
		
		/// <summary>
		/// Gets/sets whether the ButtonTool or OptionSetTool or PopupControl object should appear in a <see cref="PopupMenuTool"/>'s
		/// menu list if it was being invoked through another toolbar.
		/// </summary>
		/// <value><b>True</b> if the tool will appear in the recently used list</value>
		/// <remarks>
		/// <p class="body">Since only ButtonTools or OptionSetTools or PopupControl objects are added to the recently used list and not the item adding them, it is best to have the toolbar 
		/// location they are to be used used from be a <see cref="ButtonTool"/> created by the item adding them</p>.
		/// </remarks>
		/// <seealso cref="PopupMenuTool"/>
		/// <seealso cref="ButtonToolBase"/>
		/// <seealso cref="StateButtonToolBase"/>
		/// <seealso cref="OptionSetTool"/>
		/// <seealso cref="PopupControlContainerTool"/>
		public bool RecentlyUsed
		{
			get
			{
				return this.recentlyUsed ;
			}
			set
			{
				if ( value == this.recentlyUsed )
					return;

				this.VerifyCanBeModified();

				this.recentlyUsed = value;

				this.NotifyPropChange( PropertyIds.RecentlyUsed );
			}
		}
		
		#endregion //RecentlyUsed

		#region Spring
		
		/// <summary>
		/// Gets/sets whether the <see cref="ContainerToolBase"/> should expand or shrink its size to take up unused space.
		/// </summary>
		/// <remarks>
		/// <p class="body">When multiple spring objects are in a single toolbar the unused space is divided equally.</p>
		/// <p class="body">Spring objects are hidden when their toolbar loses its <see cref="ToolBase.DockedDimensions"/>. For example spring objects in docked toolbars which are converted to floating toolbars.</p>
		/// <p class="body">Spring objects are ignored when the toolbar is converted to a menu bar.</p>
		/// </remarks>
		/// <seealso cref="ToolBase.DockedDimensions"/>
		public MonoDefaultableBoolean Spring
		{
			get
			{
				return this.spring;
			}
			set
			{
				if ( value == this.spring )
					return;

				this.VerifyCanBeModified();

				// An undefined value such as (MonoDefaultableBoolean)99 is rejected. The equality
				// shortcut above means that setting the current value never reaches this check.
				if ( !Enum.IsDefined( typeof( MonoDefaultableBoolean ), value ) )
					throw new InvalidEnumArgumentException( "LE_V2_Exception_9" );

				this.spring = value;

				this.NotifyPropChange( PropertyIds.Spring );
			}
		}
		#endregion //Spring
		
		#region Tool

		/// <summary>
		/// Gets the tool with these instance properties.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected internal override ToolBase Tool
		{
			get
			{
				return this.tool;
			}
		}
		#endregion //Tool

		#region Visible

		/// <summary>
		/// Gets/sets whether the ControlContainerTool or StateTool 
		/// or StateButtonTool or ButtonTool 
		/// or ComboBoxTool, EditorTool, LabelTool, OptionSetTool or PopupControl object appears in the user interface.
		/// </summary>
		public MonoDefaultableBoolean Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if ( value == this.visible )
					return;

				this.VerifyCanBeModified();

				if ( !Enum.IsDefined( typeof( MonoDefaultableBoolean ), value ) )
					throw new InvalidEnumArgumentException( "LE_V2_Exception_10" );

				this.visible = value;

				this.NotifyPropChange( PropertyIds.Visible );
			}
		}
		#endregion Visible

		#region ToolbarsManager

		/// <summary>
		/// Returns the manager.
		/// </summary>
		protected internal override ToolbarsManager ToolbarsManager
		{
			get
			{
				// When no tool is attached, there is no manager to return.
				if (null != this.tool)
					return this.tool.ToolbarsManager;

				return null;
			}
		}
		#endregion //ToolbarsManager

		#endregion // Properties

		#region Methods

		#region Initialize

		internal override void Initialize( ToolBase localTool)
		{
			this.tool = localTool;

			// A tool default is applied only while IsFirstInGroup has never been set explicitly. A
			// value the user chose therefore survives re-attachment to another tool, while an
			// untouched value follows that tool's DefaultIsFirstInGroup.
			if ( this.tool != null &&
				 this.isFirstInGroupInitialized == false )
				this.isFirstInGroup = this.tool.DefaultIsFirstInGroup;

			base.Initialize( this.tool );
		}
		#endregion //Initialize

		#region Serialization Helpers

		#region ButtonGroup

		/// <summary>
		/// Returns true if ButtonGroup has been modified.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeButtonGroup()
		{
			return this.buttonGroup != null && this.buttonGroup.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetButtonGroup()
		{
			this.ButtonGroup = string.Empty;
		}
		#endregion //ButtonGroup

		#region IsFirstInGroup

		/// <summary>
		/// Returns true if IsFirstInGroup has been modified.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeIsFirstInGroup()
		{

			// The default depends on the owning tool. If DefaultIsFirstInGroup is true and the
			// value is false, it is still serialized, because false differs from that tool's
			// default.
			if ( this.tool != null )
				return this.isFirstInGroup != this.tool.DefaultIsFirstInGroup; ;

			// With no tool the default is false, so only a true value counts as changed.
			return this.isFirstInGroup;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetIsFirstInGroup()
		{
			// The reset sets false rather than the tool's DefaultIsFirstInGroup. After a reset, a
			// tool whose default is true will report ShouldSerializeIsFirstInGroup as true.
			this.IsFirstInGroup = false;
		}
		#endregion // IsFirstInGroup

		#region MinimumSizeOnRibbon

		/// <summary>
		/// Determines whether the object should be serialized
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeMinimumSizeOnRibbon()
		{
			return this.minimumSizeOnRibbon != RibbonToolSize.Default;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetMinimumSizeOnRibbon()
		{
			this.MinimumSizeOnRibbon = RibbonToolSize.Default;
		}

		#endregion //MinimumSizeOnRibbon

		#region PreferredSizeOnRibbon

		/// <summary>
		/// Determines whether the object should be serialized
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializePreferredSizeOnRibbon()
		{
			return this.preferredSizeOnRibbon != RibbonToolSize.Default;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetPreferredSizeOnRibbon()
		{
			this.PreferredSizeOnRibbon = RibbonToolSize.Default;
		}

		#endregion //PreferredSizeOnRibbon

		#region RecentlyUsed

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeRecentlyUsed()
		{
			// RecentlyUsed defaults to true, so only false is treated as changed.
			return !this.recentlyUsed;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetRecentlyUsed()
		{
			this.RecentlyUsed = true;
		}

		#endregion // RecentlyUsed

		#region Spring

		/// <summary>
		/// Determines whether the object should be serialized
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSpring()
		{
			return this.spring != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetSpring()
		{
			this.Spring = MonoDefaultableBoolean.Default;
		}

		#endregion // Spring

		#region Visible

		/// <summary>
		/// Determines whether the object should be serialized
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeVisible()
		{
			return this.visible != MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetVisible()
		{
			this.Visible = MonoDefaultableBoolean.Default;
		}
		#endregion // Visible

		#endregion // Serialization Helpers

		/// <summary>
		/// Resets the properties to their default values.
		/// </summary>
		public override void Reset()
		{
			// Each reset below goes through the public setter. Every field that changes is
			// therefore subject to VerifyCanBeModified and raises its own change notification.
			base.Reset();
			this.ResetIsFirstInGroup();
			this.ResetRecentlyUsed();
			this.ResetSpring();
			this.ResetVisible();

			this.ResetPreferredSizeOnRibbon();
			this.ResetMinimumSizeOnRibbon();
			this.ResetButtonGroup();
		}

		/// <summary>
		/// Creates an instance of InstanceProps that is identical to this one.
		/// </summary>
		/// <param name="owningTool">The owning tool.</param>
		/// <returns></returns>
		internal InstanceProps Clone( ToolBase owningTool )
		{
			// The constructor seeds IsFirstInGroup from owningTool, and InitializeFrom then
			// overwrites it with the source value. The clone keeps the source settings but is
			// bound to owningTool.
			InstanceProps clone = new InstanceProps( owningTool );

			clone.InitializeFrom( this );

			return clone;
		}

		/// <summary>
		/// Only the group and the ribbon sizes are copied here, with no validation, modification
		/// check or change notification. The group separator, recently-used, spring, visible and
		/// tag values are left unchanged. A null argument is ignored.
		/// </summary>
		internal void CopyMergeProps( InstanceProps props )
		{
			if ( null == props )
				return;

			this.buttonGroup = props.buttonGroup;
			this.preferredSizeOnRibbon = props.preferredSizeOnRibbon;
			this.minimumSizeOnRibbon = props.minimumSizeOnRibbon;
		}

		internal void InitializeFrom( InstanceProps sourceProps )
		{
			base.InitializeFrom( sourceProps );

			this.isFirstInGroup = sourceProps.isFirstInGroup;
			this.recentlyUsed = sourceProps.RecentlyUsed;
			this.spring = sourceProps.Spring;
			this.visible = sourceProps.Visible;
			this.tagValue = sourceProps.Tag;

			this.preferredSizeOnRibbon = sourceProps.preferredSizeOnRibbon;
			this.minimumSizeOnRibbon = sourceProps.minimumSizeOnRibbon;
			this.buttonGroup = sourceProps.buttonGroup;
		}
		
		/// <summary>
		/// This is true if any single property differs from its default. It does not include state
		/// held by the base class.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return this.ShouldSerializeIsFirstInGroup( ) ||
				   this.ShouldSerializeRecentlyUsed( ) || 
				   this.ShouldSerializeSpring() ||
				   this.ShouldSerializePreferredSizeOnRibbon() ||
				   this.ShouldSerializeMinimumSizeOnRibbon() ||
				   this.ShouldSerializeButtonGroup() ||
				   this.ShouldSerializeVisible( );
		}

		#endregion // Methods
	}
}
