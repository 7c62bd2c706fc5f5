#pragma warning disable

using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    public class MonoToolTipManager : MonoStylableComponent, System.ComponentModel.IExtenderProvider
    {
        private readonly System.Collections.Hashtable extenderPropertyTable;

        // We do not need to initialize them here. Strings are initialized to empty
        // strings and MonoAppearanceHolder holds on to its appearance lazily.
        //
        private MonoAppearanceHolder appearanceHolder;
        private MonoAppearanceHolder toolTipTitleAppearanceHolder;

        #region Appearance

        /// <summary>
        /// Returns or sets an object that allows control of all appearance settings
        /// related to data display.
        /// </summary>
		public MonoAppearanceBase Appearance
		{
			get
			{
                // Reading Appearance allocates the holder and hooks its change event. To test for
                // a non-default appearance without allocating one, use HasAppearance.
                if (null == this.appearanceHolder)
                {
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				return this.appearanceHolder.Appearance;
			}
			set
			{
                // Assigning the appearance the holder already has is a no-op and raises no change
                // notice. HasAppearance is checked first so a null value compared against an
                // unallocated appearance does not count as "unchanged".
                if (null != this.appearanceHolder
                    && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
                    return;

                // The holder may not exist yet if the setter runs before any read, so it is
                // created and hooked here the same way as in the getter.
                if (null == this.appearanceHolder)
                {
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.appearanceHolder.Appearance = value;

				NotifyPropChange( (Enum)MonoToolTipPropertyIds.Appearance );

			}
		}

		/// <summary>
		/// Returns a flag that indicates whether an appearance has been allocated for this control.
		/// </summary>
		internal bool HasAppearance
		{
			get
			{
				// Checked without touching Appearance so that serialization and resolution never
				// force an allocation.
				return null != this.appearanceHolder
					&& this.appearanceHolder.HasAppearance;
			}
		}

		#endregion // Appearance

		#region AutoPopDelay

		private int autoPopDelay = 5000;

		/// <summary>
		/// Indicates the time in milliseconds to remain displayed the tooltip before disappearance. Default is 5000.
		/// </summary>
		public int AutoPopDelay
		{
			get
			{
				return this.autoPopDelay;
			}
			set
			{
				// Equal values raise no notice. No range check is made, so zero or negative delays
				// are stored as given.
				if ( this.autoPopDelay != value )
				{
                    this.autoPopDelay = value;

					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.AutoPopDelay );
				}
			}
		}

		#endregion // AutoPopDelay

		#region ToolTipTextStyle

		private MonoToolTipTextStyle toolTipTextStyle;

        /// <summary>
        /// Specifies the style of the default tooltip. This property is ignored for custom tooltips.
        /// </summary>
		public MonoToolTipTextStyle ToolTipTextStyle
		{
			get
			{
				return this.toolTipTextStyle;
			}
			set
			{
				if ( value != this.toolTipTextStyle )
				{
                    this.toolTipTextStyle = value;
					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.ToolTipTextStyle );
				}
			}
		}

		#endregion // ToolTipTextStyle
		#region DisplayStyle

		private ToolTipDisplayStyle displayStyle = ToolTipDisplayStyle.Default;

        /// <summary>
        /// Specifies the style of the tooltip. 
        /// </summary>
		public ToolTipDisplayStyle DisplayStyle
		{
			get
			{
				return this.displayStyle;
			}
			set
			{
				if ( value != this.displayStyle )
				{
                    this.displayStyle = value;
					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.DisplayStyle );

				}
			}
		}

		/// <summary>
		/// Resolved display style of the tooltip. Currently this always returns the default style.
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public ToolTipDisplayStyle DisplayStyleResolved
		{
			get
			{
				// Currently the manager always shows default tooltips.
				//
				return ToolTipDisplayStyle.Default;
			}
		}

		#endregion // BalloonStyle

		#region Enabled

		private bool enabled = true;

		/// <summary>
		/// If set to false then tool tips won't get shown. You can use the Enabled property
		/// to temporarily disable all the tool tips.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if ( value != this.enabled )
				{
                    this.enabled = value;
					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.Enabled );
				}
			}
		}

        #endregion // Enabled

        #region ToolTipTitleAppearance

		/// <summary>
		/// Returns or sets an object that allows control of all appearance settings
		/// related to data display.
		/// </summary>
		public MonoAppearanceBase ToolTipTitleAppearance
		{
			get
			{
                // Reading allocates the holder. HasToolTipTitleAppearance checks without
                // allocating.
                if (null == this.toolTipTitleAppearanceHolder)
                {
					this.toolTipTitleAppearanceHolder = new MonoAppearanceHolder();
					this.toolTipTitleAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				return this.toolTipTitleAppearanceHolder.Appearance;
			}
			set
			{
                // Same rule as Appearance: reassigning the current title appearance raises no
                // change notice.
                if (null != this.toolTipTitleAppearanceHolder
                    && this.toolTipTitleAppearanceHolder.HasAppearance && value == this.toolTipTitleAppearanceHolder.Appearance)
                    return;

                if (null == this.toolTipTitleAppearanceHolder)
                {
					this.toolTipTitleAppearanceHolder = new MonoAppearanceHolder();
					this.toolTipTitleAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				this.toolTipTitleAppearanceHolder.Appearance = value;

				this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.ToolTipTitleAppearance );

			}
		}

		internal bool HasToolTipTitleAppearance
		{
			get
			{
				return null != this.toolTipTitleAppearanceHolder
					&& this.toolTipTitleAppearanceHolder.HasAppearance;
			}
		}

		#endregion // ToolTipTitleAppearance

		#region ToolTipImage

		private MonoToolTipImage toolTipImage;

		/// <summary>
		/// Specifies image displayed in the tool tip.
		/// </summary>
		public MonoToolTipImage ToolTipImage
		{
			get
			{
				return this.toolTipImage;
			}
			set
			{
				if ( value != this.toolTipImage )
				{
                    this.toolTipImage = value;
					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.ToolTipImage );
				}
			}
		}

        #endregion // ToolTipImage

        #region ToolTipTitle

		private string toolTipTitle = string.Empty;

		/// <summary>
		/// Returns or sets the title to be displayed with the tool tip.
		/// </summary>
		[Localizable( true)]
		public string ToolTipTitle
		{
			get
			{
				return this.toolTipTitle;
			}
			set
			{
				if ( value != this.toolTipTitle )
				{
					// Null is stored as the empty string, so toolTipTitle is never null and
					// ShouldSerializeToolTipTitle can read Length safely. Setting null while the
					// title is already empty still notifies once, because the comparison runs
					// before normalisation.
					if ( null == value )
						value = string.Empty;

					this.toolTipTitle = value;

					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.ToolTipTitle );
				}
            }
        }

		#endregion // ToolTipTitle
		#region InitialDelay

		private int initialDelay = 500;

		/// <summary>
		/// The number of milliseconds that the mouse must be above the user label before the tool tip is popped open . Default is 500.
		/// </summary>
		public int InitialDelay
		{
			get
			{
				return this.initialDelay;
			}
			set
			{
				// Equal values raise no notice, and no range check is made.
				if ( value != this.initialDelay )
				{
                    this.initialDelay = value;

					this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.InitialDelay );

				}
			}
		}



		#endregion // InitialDelay

		#region ContainingControl

		private MonoControl containingControl;

		/// <summary>
		/// Returns of sets the wrapper of the control that will be associated with this MonoToolTipManager
		/// when it's used in design mode. Typically this property is for internal purposes only.
		/// </summary>

		[DefaultValue( null )]
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public MonoControl ContainingControl
		{
			get
			{
				return this.containingControl;
			}
			set
			{
				if ( value == this.containingControl )
					return;

				this.containingControl = value;
			}
		}

		#endregion // ContainingControl

		#region Site




        /// <summary>
		/// Returns or sets the ISite associated with the System.ComponentModel.IComponent.
		/// </summary>
        public override System.ComponentModel.ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;

				// If in design-time, then defer to the designer to fill out the references
				//
				if ( null == value || 
					false == value.DesignMode )
					return;

				// At design time the containing control is the designer host's root component, if
				// that root is a MonoControl; otherwise null.
				this.containingControl = this.GetContainingControl( );
			}
		}

		#endregion // Site
      
		private System.Collections.Hashtable childControlTable;

		#region ChildControlTable

		private System.Collections.Hashtable ChildControlTable
		{
			get
			{
				// Allocated on first use only; capacity 6 is an initial size, not a limit.
				if ( null == this.childControlTable )
					this.childControlTable = new System.Collections.Hashtable( 6 );

				return this.childControlTable;
			}
		}


		#endregion // ChildControlTable
		#region IsBalloon

		internal bool IsBalloon
		{
			get
			{
				// DisplayStyleResolved always returns Default, so this is false whatever
				// DisplayStyle is set to.
				return this.DisplayStyleResolved == ToolTipDisplayStyle.BalloonTip;
			}
		}

		#endregion // IsBalloon
		#region OnResolveToolTipAppearance

		private void OnResolveToolTipAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoControl control )
		{
			// Returns without touching the Appearance getter, because that getter would allocate a
			// holder just to merge nothing.
			if ( ! this.HasAppearance )
				return;

			this.Appearance.MergeData(ref appearance, ref requestedProps);
		}

		#endregion // OnResolveToolTipAppearance

		#region ResolveToolTipAppearanceCallback

		internal ResolveToolTipAppearanceCallback AppearanceResolutionCallback 
		{
			get
			{
                // Created once and cached, so every caller gets the same delegate instance and
                // handlers removed by reference still match.
                return appearanceResolutionCallback ?? (appearanceResolutionCallback = new ResolveToolTipAppearanceCallback(this.OnResolveToolTipAppearance));
			}
		}

		

		#endregion // ResolveToolTipAppearanceCallback

		#region OnResolveToolTipTitleAppearance

		private void OnResolveToolTipTitleAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoControl control )
		{
			// Title settings are merged before the general tooltip appearance. Whatever the title
			// appearance sets first takes precedence for the title, and the general appearance
			// then fills in what is left.
			if ( this.HasToolTipTitleAppearance )
				this.ToolTipTitleAppearance.MergeData(ref appearance, ref requestedProps);

			// Always runs, even without a title appearance, so a title with no title-specific
			// settings still picks up the manager's general Appearance.
			this.OnResolveToolTipAppearance( ref appearance, ref requestedProps, control );
		}

		#endregion // OnResolveToolTipAppearance

		#region ResolveToolTipTitleAppearanceCallback

		internal ResolveToolTipAppearanceCallback ToolTipTitleAppearanceResolutionCallback 
		{
			get
			{
                // Cached like AppearanceResolutionCallback so repeated reads return the same
                // delegate instance.
                return toolTipTitleAppearanceResolutionCallback ?? (toolTipTitleAppearanceResolutionCallback = new ResolveToolTipAppearanceCallback(this.OnResolveToolTipTitleAppearance));
			}
		}

        #endregion // ResolveToolTipTitleAppearanceCallback
        private ResolveToolTipAppearanceCallback appearanceResolutionCallback;
        private ResolveToolTipAppearanceCallback toolTipTitleAppearanceResolutionCallback;

        #region Constructor

        /// <summary>
        /// Initializes a new MonoToolTipManager
        /// </summary>
        public MonoToolTipManager() => extenderPropertyTable = new System.Collections.Hashtable(5);

        #endregion // Constructor

                #region ExtenderPropertyTable

        private System.Collections.Hashtable ExtenderPropertyTable
		{
			get
			{
				return this.extenderPropertyTable;
			}
		}

		#endregion // ExtenderPropertyTable

		#region GetContainingControl

		private MonoControl GetContainingControl( )
		{
			IDesignerHost host = this.GetService( typeof( IDesignerHost ) ) as IDesignerHost;

			// Null when there is no designer host service or when the root component is not a
			// MonoControl.
			return null == host ? null : host.RootComponent as MonoControl;
		}

		#endregion // GetContainingControl

		#region Appearance

		/// <summary>
		/// Returns true if appearance is non-default
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeAppearance( )
		{
			return this.HasAppearance;
		}

		/// <summary>
		/// Resets the appearance settings back to default.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAppearance( )
		{
			if ( ! this.HasAppearance )
				return;

			// The holder is reset in place rather than replaced, so the SubObjectPropChanged
			// subscription made on creation stays attached.
			this.appearanceHolder.Reset( );

			this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.Appearance );

		}

		#endregion // Appearance

		#region AutoPopDelay

		/// <summary>
		/// Returns true if AutoPopDelay has been changed from its default value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeAutoPopDelay( )
		{


            // 5000 must stay in step with the field initializer and ResetAutoPopDelay, or the
            // designer will serialize or drop the wrong values.
            return this.autoPopDelay != 5000;
        }

		

		/// <summary>
		/// Resets custom AutoPopDelay property to its default value
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetAutoPopDelay( )
		{
			this.AutoPopDelay = 5000;
		}

		#endregion // AutoPopDelay

		#region BalloonStyle

		/// <summary>
		/// Returns true if the property is non-default
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeDisplayStyle( )
		{
			return this.displayStyle != ToolTipDisplayStyle.Default;
		}


		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetDisplayStyle( )
		{
			this.DisplayStyle = ToolTipDisplayStyle.Default;
		}
		#endregion // BalloonStyle

		#region Enabled

		/// <summary>
		/// Returns true if Enabled has been changed from its default value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeEnabled( )
		{
			// The default is true, so only a disabled manager is serialized.
			return ! this.enabled;
		}


		/// <summary>
		/// Resets custom Enabled property to its default value
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetEnabled( )
		{
			this.Enabled = true;
		}

		#endregion // Enabled

		#region Tool Tip Title

		#region ToolTipTitleAppearance

		/// <summary>
		/// Returns true if appearance is non-default
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeToolTipTitleAppearance( )
		{
			return this.HasToolTipTitleAppearance;
		}

		/// <summary>
		/// Resets the appearance settings back to default.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetToolTipTitleAppearance( )
		{
			if ( ! this.HasToolTipTitleAppearance )
				return;

			// Reset in place like ResetAppearance, keeping the existing event subscription.
			this.toolTipTitleAppearanceHolder.Reset( );

			this.NotifyPropChange( (Enum)MonoToolTipPropertyIds.ToolTipTitleAppearance );
		}

		#endregion // ToolTipTitleAppearance

		#region ShouldSerializeToolTipImage



		/// <summary>
		/// Returns true if ToolTipImage has been changed from its default value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeToolTipImage( )
		{
			// Compares against MonoToolTipImage.Default. The field starts at the enum's zero
			// value, so whether a new manager serializes this depends on Default being that zero
			// value.
			return this.toolTipImage != MonoToolTipImage.Default;
		}

		#endregion // ToolTipImage
        #region ShouldSerializeToolTipTitle

		/// <summary>
		/// Returns true if ToolTipTitle has been changed from its default value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeToolTipTitle( )
		{
			// The default is the empty string, so any non-empty title is serialized.
			return this.toolTipTitle.Length > 0;
		}

		#endregion // ToolTipTitle

		#region ResetToolTipImage

		

		/// <summary>
		/// Resets the ToolTipImage property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetToolTipImage( )
		{
			this.ToolTipImage = MonoToolTipImage.Default;
		}

		#endregion // ResetToolTipImage

		#region ResetToolTipTitle

		/// <summary>
		/// Resets the ToolTipTitle property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetToolTipTitle( )
		{
			this.ToolTipTitle = string.Empty;
		}

		#endregion // ResetToolTipTitle

		#endregion // Tool Tip Title

		#region InitialDelay

		/// <summary>
		/// Returns true if InitialDelay has been changed from its default value
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeInitialDelay( )
		{
			// 500 must stay in step with the initialDelay initializer and ResetInitialDelay.
			return this.initialDelay != 500;
		}


		/// <summary>
		/// Resets custom InitialDelay property to its default value
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetInitialDelay( )
		{
			this.InitialDelay = 500;
		}

		#endregion // InitialDelay

		#region CanExtend

		bool System.ComponentModel.IExtenderProvider.CanExtend( object extendee )
		{
			// Only MonoControl instances receive the extender properties; for anything else
			// GetUltraToolTip and SetUltraToolTip do nothing.
			return extendee is MonoControl;
		}

		#endregion // Extender Provider

        #region GetUltraToolTip

		/// <summary>
		/// Returns the tool tip info associated with the specified control, creating it if
		/// the control has none yet.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoToolTipInfo GetUltraToolTip( MonoControl control )
		{
			// A null control returns null instead of throwing, unlike ShowToolTip, which throws
			// for null.
			if ( null == control )
				return null;

			if ( !( (IExtenderProvider)this).CanExtend( control ) )
				return null;

			// Keyed by the control instance. The Hashtable indexer returns null for a missing key,
			// so a control seen for the first time reaches the creation branch below.
			MonoToolTipInfo info = this.ExtenderPropertyTable[ control ] as MonoToolTipInfo;
               
			if ( null == info )
			{
				// Created on first read, so asking for a control's tooltip info registers that
				// control in the table.
				info = new MonoToolTipInfo();
				info.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                this.ExtenderPropertyTable.Add( control, info );
				
			}   

			return info;
		}

		private void SubObjectPropChangeHandler( PropChangeInfo propchange )
		{
                        
		}

        #endregion // GetUltraToolTip

		#region SetUltraToolTip

		/// <summary>
		/// Sets the tool tip info associated with the specified control.
		/// </summary>
		public void SetUltraToolTip( MonoControl control, MonoToolTipInfo toolTipInfo )
		{
			// Unlike GetUltraToolTip, there is no separate null check. A null control fails the
			// `is MonoControl` test in CanExtend and returns here.
			if ( !( (IExtenderProvider)this).CanExtend( control ) )
				return;

			// Any existing info is unhooked and removed before the new one is added. Hashtable.Add
			// throws on a duplicate key, so removing first is required when the same control is
			// set twice.
			MonoToolTipInfo oldInfo = this.ExtenderPropertyTable[ control ] as MonoToolTipInfo;

			if ( null != oldInfo )
			{
				oldInfo.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				this.ExtenderPropertyTable.Remove( control );
                
			}
         
			// Passing null clears the control's entry without adding a replacement.
			if ( null != toolTipInfo )
			{
				toolTipInfo.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				this.ExtenderPropertyTable.Add( control, toolTipInfo );
			}
		}

        #endregion // SetUltraToolTip

		#region ShowToolTip

		
		
		

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		/// <param name="targetPoint">The position (in screen co-ordinates) to pop up the tooltip at.</param>
		public void ShowToolTip( MonoControl control, System.Drawing.Point targetPoint )
		{
			this.ShowToolTipHelper( true, control, false, targetPoint );
		}

		
		

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		public void ShowToolTip( MonoControl control )
		{
			this.ShowToolTipHelper( true, control, false, nullPoint );
		}

		
		

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		/// <param name="excludeControlBounds">If true, then control's bounding rect will be excluded. Meaning mouse events of the specified control will be processed when tooltip shows.</param>
		public void ShowToolTip( MonoControl control, bool excludeControlBounds )
		{
			this.ShowToolTipHelper( true, control, excludeControlBounds, nullPoint );
		}

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		/// <param name="excludeControlBounds">If true, then control's bounding rect will be excluded. Meaning mouse events of the specified control will be processed when tooltip shows.</param>
		/// <param name="targetPoint">The position (in screen co-ordinates) to pop up the tooltip at.</param>
		public void ShowToolTip( MonoControl control, bool excludeControlBounds, System.Drawing.Point targetPoint )
		{
			this.ShowToolTipHelper( true, control, excludeControlBounds, targetPoint );
		}

		private void ShowToolTipHelper( bool calledByUser, MonoControl control, bool excludeControlBounds, Point targetPoint )
		{
		}

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		/// <param name="exclusionRect">The portion of the UI element covered by the tooltip that should be excluded - in screen co-ordinates. This is not relevant to Balloon tooltips as they don't intercept mouse events.</param>
		/// <param name="targetPoint">The position (in screen co-ordinates) to pop up the tooltip at.</param>
		public void ShowToolTip( MonoControl control, System.Drawing.Rectangle exclusionRect, System.Drawing.Point targetPoint )
		{
			this.ShowToolTipHelper( true, control, exclusionRect, targetPoint );
		}

		/// <summary>
		/// Shows a specific tooltip if the control has one.
		/// </summary>
		/// <param name="control">The control whose MonoToolTipInfo is to be retrieved and shown.</param>
		/// <param name="exclusionRect">The portion of the UI element covered by the tooltip that should be excluded - in screen co-ordinates. This is not relevant to Balloon tooltips as they don't intercept mouse events.</param>
		public void ShowToolTip( MonoControl control, System.Drawing.Rectangle exclusionRect )
		{
			this.ShowToolTipHelper( true, control, exclusionRect, nullPoint );
		}

		private void ShowToolTipHelper( bool calledByUser, MonoControl control, Rectangle exclusionRect, Point targetPoint )
		{
			this.ShowToolTipHelperHelper( calledByUser, control, exclusionRect, targetPoint );
		}

		private void ShowToolTipHelperHelper( bool calledByUser, MonoControl control, Rectangle exclusionRect, Point targetPoint )
		{
            // At design time no tooltip is shown and the argument checks below are skipped.
            if (DesignMode)	return;

			if ( null == control )
				throw new System.ArgumentNullException( );

			// A call made by the user must name a control that already has tooltip info. Otherwise
			// an ArgumentException is thrown, and no info is created as GetUltraToolTip would.
			if ( calledByUser )
			{
				MonoToolTipInfo info = this.ExtenderPropertyTable[ control ] as MonoToolTipInfo;

				if ( null == info )
					throw new System.ArgumentException( );
			}
		}

		/// <summary>
		/// Sentinel meaning "no target point"; the overloads without a point pass it so one helper
		/// serves both cases. Int32.MinValue on both axes keeps it apart from any real screen
		/// coordinate a caller would pass.
		/// </summary>
		private static System.Drawing.Point nullPoint = new Point( Int32.MinValue, Int32.MinValue );

		#endregion // ShowToolTip
	}
}
