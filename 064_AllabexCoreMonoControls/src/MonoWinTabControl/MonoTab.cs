using System;
using System.Collections.Generic;
using System.Text;

using System.ComponentModel;
using System.ComponentModel.Design; // IDesignerHost
using System.ComponentModel.Design.Serialization; // InstanceDescriptor
using System.Diagnostics; // Debug
using System.Drawing;
using System.Reflection;
using Allabex.Core.MonoControls.Utils;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Mdi;
using IMonoTabItem = Allabex.Core.MonoControls.MonoWinTabs.IMonoTabItem;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
  [TypeConverter(typeof(MonoTab.UltraTabTypeConverter))]
  public class MonoTab : KeyedSubObjectBase, IMonoTabItem
  {
    #region Private Members

    private int m_visibleIndex = -1;

    private bool m_enabled = true;

    private string m_toolTipText = string.Empty;

    private bool m_visible = true;

    private string text = string.Empty;

    private MonoTabControlBase m_tabControl = null;

    private bool m_selectedWhenSerialized = false;


    private readonly Gtk.EventBox m_headerWidget;

    private readonly Gtk.Label m_headerLabelExtender;

    private readonly Gtk.EventBox m_containerWidget;

    /// <summary>
    /// is add tab
    /// </summary>
    private const bool isAddRow = false;

    private int m_index;


    private int m_fixedWidth;

    private MonoAppearanceHolder m_appearanceHolder;

    private MonoAppearanceHolder m_activeAppearanceHolder;

    private MonoAppearanceHolder m_clientAreaAppearanceHolder;

    private MonoAppearanceHolder m_hotTrackAppearanceHolder;

    private MonoAppearanceHolder m_selectedAppearanceHolder;

    private bool m_allowMoving = true;

    // Page that holds the content of this tab.
    //
    private MonoTabPageControl m_tabPage = null;

    private object m_listObject = null;

    private int m_listIndex;

    private int m_cachedVisibleIndex;

    // User data attached to the tab.
    private object m_tabItemTag = null;


    /// <summary>
    /// is default non-selected hot tracked
    /// </summary>
    private const bool isDefaultNonSelectedHotTrackedAppearance = false;

    private MonoDefaultableBoolean m_allowClosing;
    private MonoTabCloseButtonAlignment m_closeButtonAlignment;
    private MonoTabCloseButtonVisibility m_closeButtonVisibility;

    // Inherited tabs cannot be modified.
    private bool m_inherited;    

    private readonly object m_accessibilityObject = null;

    #endregion Private Members

    #region Constructors and Initialization

    public MonoTab() : base()
    {
    	CreateWidgets(out m_headerLabelExtender, out m_headerWidget, out m_containerWidget);
    }

    private void CreateWidgets(out Gtk.Label headerLabel, out Gtk.EventBox headerWidget, out Gtk.EventBox containerWidget)
    {
    	headerLabel = new Gtk.Label("Tab");
    	headerLabel.Visible = true;
    	headerLabel.Xpad = 5;
    	
    	headerWidget = new Gtk.EventBox();
    	headerWidget.Add(headerLabel);
    	headerWidget.ModifyBg(Gtk.StateType.Active, new Gdk.Color(241, 244, 244));
        headerWidget.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(203, 223, 248));
        headerWidget.ModifyBg(Gtk.StateType.Prelight, new Gdk.Color(218, 214, 191));
    	headerWidget.ExposeEvent += HeaderWidgetPaint;
    	headerWidget.ButtonPressEvent += HeaderWidgetClick;
    	headerWidget.EnterNotifyEvent += HeaderWidgetMouseEnter;
    	headerWidget.LeaveNotifyEvent += HeaderWidgetMouseLeave;
    	
    	containerWidget = new Gtk.EventBox();
    	// The content starts hidden and guarded by NoShowAll, so showing the whole tab control
    	// shows only the active tab's content.
    	containerWidget.Visible = false;
    	containerWidget.NoShowAll = true;
    	containerWidget.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(255, 255, 255));
    }

    internal MonoTab(MonoTabControlBase tabControl) : this()
    {
        this.InternalSetOwningControl(tabControl);
    }

    internal MonoTab(MonoTabControlBase tabControl, string key) : base(key)
    {
        CreateWidgets(out m_headerLabelExtender, out m_headerWidget, out m_containerWidget);
        this.InternalSetOwningControl(tabControl);
    }

    #endregion Constructors and Initialization

    #region ResolveAppearance

    public void ResolveAppearance( MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
    {
    }

    #endregion // ResolveAppearance

    internal void ActivateWidgets()
    {
    	m_headerWidget.State = Gtk.StateType.Active;
    	// The saved state is what the mouse-leave handler restores, so it must match the new
    	// state. Otherwise leaving the header would put back the state from before activation.
    	m_headerPreviousState = m_headerWidget.State;
    	
    	// NoShowAll has to be cleared before ShowAll. ShowAll skips widgets that have it set, so
    	// the content would stay hidden.
    	m_containerWidget.NoShowAll = false;
    	m_containerWidget.Visible = true;
    	m_containerWidget.ShowAll();
    	// The child carries its own NoShowAll flag, so it is cleared and shown separately from the
    	// container.
    	m_containerWidget.Child.NoShowAll = false;
    	m_containerWidget.Child.Visible = true;
    	m_containerWidget.Child.ShowAll();
    }
    
    internal void DeactivateWidgets()
    {
    	m_headerWidget.State = Gtk.StateType.Normal;
    	// Keeps the mouse-leave handler from restoring Active on a tab that has just been
    	// deactivated.
    	m_headerPreviousState = m_headerWidget.State;
    	
    	// Visible is cleared before NoShowAll is set, so a later ShowAll on a parent cannot bring
    	// the content of an inactive tab back.
    	m_containerWidget.Visible = false;
    	m_containerWidget.NoShowAll = true;
    }
    
    internal void SetVisibleWidgets(bool value)
    {
    	// The flags are set on both widgets and their children before ShowAll or HideAll runs.
    	// ShowAll would skip any widget still marked NoShowAll.
    	m_headerWidget.NoShowAll = !value;
    	m_headerWidget.Visible = value;
    	m_headerWidget.Child.NoShowAll = !value;
    	m_headerWidget.Child.Visible = value;
    	bool showContent = value && this.Active;
    	m_containerWidget.NoShowAll = !showContent;
    	m_containerWidget.Visible = showContent;
    	m_containerWidget.Child.NoShowAll = !showContent;
    	m_containerWidget.Child.Visible = showContent; 
    	if (value)
    	{
    	    m_headerWidget.ShowAll();
    	    if (showContent)
    	    {
    	        m_containerWidget.ShowAll();
    	        m_containerWidget.Child.ShowAll();
    	    }
    	}
    	else
    	{
    	    m_headerWidget.HideAll();
    	    m_containerWidget.HideAll();
    	    m_containerWidget.Child.HideAll();
    	}
    }
    
    private Gtk.StateType m_headerPreviousState;
    
    void HeaderWidgetMouseEnter(object sender, Gtk.EnterNotifyEventArgs args)
    {
    	Gtk.Widget headerWidget = (Gtk.Widget)sender;
    	// The active header never switches to Prelight, and its state is not saved here. Hovering
    	// the active tab therefore leaves it drawn as active.
    	if (headerWidget.State != Gtk.StateType.Active)
    	{
    	    m_headerPreviousState = headerWidget.State;
    	    headerWidget.State = Gtk.StateType.Prelight;
    	}
    }
    
	void HeaderWidgetMouseLeave(object sender, Gtk.LeaveNotifyEventArgs args)
	{
		Gtk.Widget headerWidget = (Gtk.Widget)sender;
		// Puts back the state saved on enter or on activate or deactivate. When entering the
		// active header, nothing is saved, so the last value recorded by ActivateWidgets is used.
		headerWidget.State = m_headerPreviousState;
	}
	
    void HeaderWidgetPaint(object sender, Gtk.ExposeEventArgs args)
    {
        Gtk.Widget headerWidget = (Gtk.Widget)sender;
        using (Cairo.Context c = Gdk.CairoHelper.Create(args.Event.Window))
        {
            int width = headerWidget.Allocation.Width;
            int height = headerWidget.Allocation.Height;
            switch (headerWidget.State)
            {
                case Gtk.StateType.Normal:
                    // The gradient runs vertically from the top (0) to the bottom (height). A stop
                    // at 0.1 with height 30 falls 3 pixels down.
                    using (Cairo.LinearGradient backgroundColor = new Cairo.LinearGradient(0, 0, 0, height))
                    {
                        backgroundColor.AddColorStop(0.1, new Cairo.Color(0.79, 0.87, 0.97, 1.0));
                        backgroundColor.AddColorStop(0.8, new Cairo.Color(0.75, 0.82, 0.91, 1.0));
                        // The fill is inset one pixel on the left, top and right. With width 80 it
                        // covers x 1 to 79, leaving a one-pixel edge.
                        c.Rectangle(1, 1, width - 2, height - 1);
                        c.Pattern = backgroundColor;
                        c.Fill();
                    }
                    break;
                case Gtk.StateType.Active:
                    using (Cairo.LinearGradient backgroundColor = new Cairo.LinearGradient(0, 0, 0, height))
                    {
                        backgroundColor.AddColorStop(0.1, new Cairo.Color(1.0, 1.0, 1.0, 1.0));
                        backgroundColor.AddColorStop(0.8, new Cairo.Color(0.98, 0.98, 0.98, 1.0));
                        c.Rectangle(1, 1, width - 2, height - 1);
                        c.Pattern = backgroundColor;
                        c.Fill();
                        c.SetSourceRGB(171.0 / 255.0, 193.0 / 255.0, 222.0 / 255.0);
                        // Antialiasing is off so the one-pixel border lands on whole pixels
                        // instead of blurring across two.
                        c.Antialias = Cairo.Antialias.None;
                        c.LineWidth = 1;
                        c.NewPath();
                        // Only the top, right and left edges are drawn; the bottom stays open. The
                        // second MoveTo lifts the pen, so no line joins the bottom-right corner to
                        // the bottom-left.
                        c.MoveTo(Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.X,
                                 Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y);
                        c.LineTo(Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.X + width - 1,
                                 Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y);
                        c.LineTo(Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.X + width - 1,
                                 Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y + height);
                        c.MoveTo(Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.X,
                                 Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y + height);
                        c.LineTo(Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.X,
                                 Allabex.Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y);
                        c.ClosePath();
                        c.Stroke();
                    }
                    break;
                case Gtk.StateType.Prelight:
                    using (Cairo.LinearGradient backgroundColor = new Cairo.LinearGradient(0, 0, 0, height))
                    {
                        backgroundColor.AddColorStop(0.1, new Cairo.Color(1.0, 1.0, 1.0, 1.0));
                        backgroundColor.AddColorStop(0.5, new Cairo.Color(0.8, 0.87, 0.94, 1.0));
                        backgroundColor.AddColorStop(0.6, new Cairo.Color(0.81, 0.86, 0.87, 1.0));
                        backgroundColor.AddColorStop(0.8, new Cairo.Color(0.85, 0.88, 0.72, 1.0));
                        c.Rectangle(1, 1, width - 2, height - 1);
                        c.Pattern = backgroundColor;
                        c.Fill();
                    }
                    break;
                // Selected gets no background of its own and shows only the text.
                case Gtk.StateType.Selected:
                    break;
            }
            // The header text is drawn here as well as held in the label. Text is never null from
            // its getter, so only an empty string skips drawing.
            if (!String.IsNullOrEmpty(Text))
        	{
    	        using (Pango.Layout layout = new Pango.Layout(headerWidget.CreatePangoContext()))
    	    	{
    	    	    layout.Wrap = Pango.WrapMode.Word;
    	    	    // Pango sizes are in Pango units, so scaling 8 by PangoScale gives an 8-point
    	    	    // font.
    	    	    layout.FontDescription = new Pango.FontDescription() { Family="Arial", Size=(int)(8 * Pango.Scale.PangoScale)};
    	    	    layout.Alignment = Pango.Alignment.Center;
    	    	    layout.SetText(Text);
    	    	    int x, y;
    	    	    layout.GetPixelSize(out x, out y);
    	    	    c.SetSourceRGB(0.08, 0.258, 0.545);
    	    	    // Centers the text block. With width 100 and text 40 pixels wide, x = 50 - 20
    	    	    // = 30. Integer division can move it by one pixel.
    	    	    c.MoveTo(width / 2 - x / 2, height / 2 - y / 2);
    	    	    Pango.CairoHelper.ShowLayout(c, layout);
    	    	}
        	}
        }
    }
    
    void HeaderWidgetClick(object sender, Gtk.ButtonPressEventArgs args)
    {
    	Active = true;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append('[');
        // The output is "[key] - text", for example "[tab1] - Home". Without a key, the index is
        // used instead, for example "[2] - Home". Without text, only the bracket part is returned.
        if (!String.IsNullOrEmpty(this.Key))
            sb.Append( this.Key );
        else
            sb.Append(this.Index);
        sb.Append(']');

        if (!String.IsNullOrEmpty(this.text))
        {
            sb.Append(" - ");
            sb.Append(this.text);
        }

        return sb.ToString();
    }

    protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase collection)
    {
        // Only removal from the primary (Tabs) collection drops the owner. Removal from any other
        // collection leaves the tab attached.
        if (collection == this.PrimaryCollection)
            this.InternalSetOwningControl(null);

        base.OnRemovedFromCollection(collection);

        // The tag is cleared after the base handler runs, so user data does not outlive the tab's
        // membership.
        m_tabItemTag = null;
    }

    protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
    {
        MonoTabControlPropertyId id;

        // Maps a change coming from one of the tab's root appearances to its property id. Changes
        // from any other source are not forwarded.
        if (this.HasAppearance && propChangeInfo.Source == this.m_appearanceHolder.RootAppearance)
            id = MonoTabControlPropertyId.Appearance;
        else if (this.HasHotTrackAppearance && propChangeInfo.Source == this.m_hotTrackAppearanceHolder.RootAppearance)
            id = MonoTabControlPropertyId.HotTrackAppearance;
        else if (this.HasSelectedAppearance && this.m_selectedAppearanceHolder.RootAppearance == propChangeInfo.Source)
            id = MonoTabControlPropertyId.SelectedAppearance;
        else if (this.HasActiveAppearance && this.m_activeAppearanceHolder.RootAppearance == propChangeInfo.Source)
            id = MonoTabControlPropertyId.ActiveAppearance;
        else if (this.HasClientAreaAppearance && this.m_clientAreaAppearanceHolder.RootAppearance == propChangeInfo.Source)
            id = MonoTabControlPropertyId.ClientAreaAppearance;
        else
            return;

        this.NotifyPropChange(id, propChangeInfo);
    }

    #region IUltraTabItem Members

    /// <summary>
    /// The interface passes state and flags by reference but forwards only a copy of the flags.
    /// Changes made during resolution do not reach the caller's requestedProps.
    /// </summary>
    void IMonoTabItem.ResolveAppearance(MonoTabState state, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
    {
        this.ResolveAppearance(ref appearance, requestedProps, state);
    }

    #endregion IUltraTabItem Members

    #region Internal

    internal bool CanBeModified
    {
        get { return !this.Inherited; }
    }

    /// <summary>
    /// Ensures that the object can be modified and if not throws an exception. Common scenario for throwing such
    /// an exception is when the object to be modified is inherited.
    /// </summary>
    protected internal void VerifyCanBeModified()
    {
        // Inherited tabs reject every guarded property change with NotSupportedException.
        if (!this.CanBeModified)
            throw new NotSupportedException("LE_CannotModifyInheritedObject");
    }

    #endregion Internal

    #region ShouldSerialize / Reset Methods

    #region ActiveAppearance

    /// <summary>
    /// Returns true if the ActiveAppearance needs to be persisted in code.
    /// </summary>
    /// <returns>True if the ActiveAppearance needs to be persisted and false otherwise.</returns>
    /// <seealso cref="ActiveAppearance"/>
    /// <seealso cref="ResetActiveAppearance"/>
    protected bool ShouldSerializeActiveAppearance()
    {
        return false;
    }

    /// <summary>
    /// Resets ActiveAppearance to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetActiveAppearance( )
    {
        if ( !this.HasActiveAppearance )
            return; 

        this.m_activeAppearanceHolder.Reset();

        this.NotifyPropChange(MonoTabControlPropertyId.ActiveAppearance );
    }

    #endregion // ActiveAppearance

    #region AllowClosing

    /// <summary>
    /// Returns true if the AllowClosing needs to be persisted in code.
    /// </summary>
    /// <returns>True if the AllowClosing needs to be persisted and false otherwise.</returns>
    /// <seealso cref="AllowClosing"/>
    /// <seealso cref="ResetAllowClosing"/>
    public bool ShouldSerializeAllowClosing()
    {
        // Only a non-default value is serialized. CloseButtonAlignment and CloseButtonVisibility
        // follow the same rule.
        return MonoDefaultableBoolean.Default != this.m_allowClosing;
    }

    /// <summary>
    /// Resets AllowClosing to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetAllowClosing()
    {
        this.AllowClosing = MonoDefaultableBoolean.Default;
    }

    #endregion // AllowClosing

    #region AllowMoving

    /// <summary>
    /// Returns true if the AllowMoving needs to be persisted in code.
    /// </summary>
    /// <returns>True if the AllowMoving needs to be persisted and false otherwise.</returns>
    /// <seealso cref="AllowMoving"/>
    /// <seealso cref="ResetAllowMoving"/>
    protected bool ShouldSerializeAllowMoving()
    {
    	// True is the default, so only a tab that disallows moving is persisted.
    	bool allowTabMoving = true;
        return ( this.m_allowMoving != allowTabMoving );
    }

    /// <summary>
    /// Resets AllowMoving to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetAllowMoving()
    {
    	bool allowTabMoving = true;
        this.AllowMoving = allowTabMoving;
    }
    #endregion

    #region Appearance

    /// <summary>
    /// Returns true if the Appearance needs to be persisted in code.
    /// </summary>
    /// <returns>True if the Appearance needs to be persisted and false otherwise.</returns>
    /// <seealso cref="Appearance"/>
    /// <seealso cref="ResetAppearance"/>
    protected bool ShouldSerializeAppearance()
    {
        return false;
    }

    /// <summary>
    /// Resets Appearance to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetAppearance()
    {
        if ( !this.HasAppearance )
            return; 

        this.m_appearanceHolder.Reset();

        this.NotifyPropChange(MonoTabControlPropertyId.Appearance );
    }

    #endregion // Appearance

    #region ClientAreaAppearance

    /// <summary>
    /// Returns true if the ClientAreaAppearance needs to be persisted in code.
    /// </summary>
    /// <returns>True if the ClientAreaAppearance needs to be persisted and false otherwise.</returns>
    /// <seealso cref="ClientAreaAppearance"/>
    /// <seealso cref="ResetClientAreaAppearance"/>
    protected bool ShouldSerializeClientAreaAppearance()
    {
        return false;
    }

    /// <summary>
    /// Resets ClientAreaAppearance to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetClientAreaAppearance()
    {
        if ( !this.HasClientAreaAppearance )
            return; 

        this.m_clientAreaAppearanceHolder.Reset();

        this.NotifyPropChange(MonoTabControlPropertyId.ClientAreaAppearance );
    }

    #endregion // ClientAreaAppearance

    #region CloseButtonAlignment

    /// <summary>
    /// Returns true if the CloseButtonAlignment needs to be persisted in code.
    /// </summary>
    /// <returns>True if the CloseButtonAlignment needs to be persisted and false otherwise.</returns>
    /// <seealso cref="CloseButtonAlignment"/>
    /// <seealso cref="ResetCloseButtonAlignment"/>
    public bool ShouldSerializeCloseButtonAlignment()
    {
        return MonoTabCloseButtonAlignment.Default != this.m_closeButtonAlignment;
    }

    /// <summary>
    /// Resets CloseButtonAlignment to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetCloseButtonAlignment()
    {
        this.CloseButtonAlignment = MonoTabCloseButtonAlignment.Default;
    }

    #endregion // CloseButtonAlignment

    #region CloseButtonVisibility

    /// <summary>
    /// Returns true if the CloseButtonVisibility needs to be persisted in code.
    /// </summary>
    /// <returns>True if the CloseButtonVisibility needs to be persisted and false otherwise.</returns>
    /// <seealso cref="CloseButtonVisibility"/>
    /// <seealso cref="ResetCloseButtonVisibility"/>
    public bool ShouldSerializeCloseButtonVisibility()
    {
        return MonoTabCloseButtonVisibility.Default != this.m_closeButtonVisibility;
    }

    /// <summary>
    /// Resets CloseButtonVisibility to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetCloseButtonVisibility()
    {
        this.CloseButtonVisibility = MonoTabCloseButtonVisibility.Default;
    }

    #endregion // CloseButtonVisibility

    #region Enabled

    /// <summary>
    /// Returns true if the Enabled needs to be persisted in code.
    /// </summary>
    /// <returns>True if the Enabled needs to be persisted and false otherwise.</returns>
    /// <seealso cref="Enabled"/>
    /// <seealso cref="ResetEnabled"/>
    protected bool ShouldSerializeEnabled( )
    {
        return false;
    }

    /// <summary>
    /// Resets Enabled to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetEnabled( )
    {
        this.Enabled = true;
    }

    #endregion // Enabled

    #region HasExcludedSharedControls
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeExcludedSharedControls()
    {
        return false;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasExcludedSharedControls
    {
        get;
		set;
    }

    #endregion // HasExcludedSharedControls

    #region FixedWidth


    /// <summary>
    /// Returns true if the FixedWidth needs to be persisted in code.
    /// </summary>
    /// <returns>True if the FixedWidth needs to be persisted and false otherwise.</returns>
    /// <seealso cref="ResetFixedWidth"/>
    protected bool ShouldSerializeFixedWidth( )
    {
        return this.m_fixedWidth != 0;
    }

    /// <summary>
    /// Resets FixedWidth to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetFixedWidth( )
    {
        this.FixedWidth = 0;
    }

    #endregion // FixedWidth

    #region HotTrackAppearance

    /// <summary>
    /// Returns true if the HotTrackAppearance needs to be persisted in code.
    /// </summary>
    /// <returns>True if the HotTrackAppearance needs to be persisted and false otherwise.</returns>
    /// <seealso cref="HotTrackAppearance"/>
    /// <seealso cref="ResetHotTrackAppearance"/>
    protected bool ShouldSerializeHotTrackAppearance()
    {
        return false;
    }

    /// <summary>
    /// Resets HotTrackAppearance to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetHotTrackAppearance()
    {
        if ( !this.HasHotTrackAppearance )
            return; 

        this.m_hotTrackAppearanceHolder.Reset();

        this.NotifyPropChange(MonoTabControlPropertyId.HotTrackAppearance );
    }

    #endregion // HotTrackAppearance

    #region SelectedAppearance

    /// <summary>
    /// Returns true if the SelectedAppearance needs to be persisted in code.
    /// </summary>
    /// <returns>True if the SelectedAppearance needs to be persisted and false otherwise.</returns>
    /// <seealso cref="SelectedAppearance"/>
    /// <seealso cref="ResetSelectedAppearance"/>
    protected bool ShouldSerializeSelectedAppearance()
    {
        return false;
    }

    /// <summary>
    /// Resets SelectedAppearance to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetSelectedAppearance()
    {
        if ( !this.HasSelectedAppearance )
            return;

        this.m_selectedAppearanceHolder.Reset();

        this.NotifyPropChange(MonoTabControlPropertyId.SelectedAppearance );
    }

    #endregion // SelectedAppearance

    #region TabPage

    protected bool ShouldSerializeTabPage()
    {
        return false;
    }

    #endregion // TabPage

    #region Text

    /// <summary>
    /// Returns true if the Text needs to be persisted in code.
    /// </summary>
    /// <returns>True if the Text needs to be persisted and false otherwise.</returns>
    /// <seealso cref="ResetText"/>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    protected internal bool ShouldSerializeText()
    {
        // An empty string still counts as set. Only null, the value ResetText assigns, skips
        // serialization.
        return this.text != null;
    }

    /// <summary>
    /// Resets Text to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetText()
    {
        if ( !this.ShouldSerializeText() )
            return; 

        this.Text = null;
    }

    #endregion // Text

    #region ToolTipText
    /// <summary>
    /// Returns true if the ToolTipText needs to be persisted in code.
    /// </summary>
    /// <returns>True if the ToolTipText needs to be persisted and false otherwise.</returns>
    /// <seealso cref="ResetToolTipText"/>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected bool ShouldSerializeToolTipText()
    {
        // Null and empty tooltips are treated alike: neither is serialized, and both read back as
        // an empty string.
        return (this.m_toolTipText != null) && (this.m_toolTipText.Length > 0);
    }

    /// <summary>
    /// Resets ToolTipText to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void ResetToolTipText()
    {
        if (!this.ShouldSerializeToolTipText())
            return;

        this.ToolTipText = null;
    }
    #endregion // ToolTipText

    #region Visible

    /// <summary>
    /// Returns true if the Visible needs to be persisted in code.
    /// </summary>
    /// <returns>True if the Visible needs to be persisted and false otherwise.</returns>
    /// <seealso cref="Visible"/>
    /// <seealso cref="ResetVisible"/>
    protected bool ShouldSerializeVisible()
    {
        // Only a hidden tab is persisted, since true is the default.
        return !this.m_visible;
    }

    /// <summary>
    /// Resets Visible to its default value.
    /// </summary>
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public void ResetVisible()
    {
        this.Visible = true;
    }

    #endregion // Visible

    #endregion // ShouldSerialize / Reset Methods

    #region Properties
    
    bool IMonoTabItem.AllowMoving
    {
        get 
        {
            // With no control, moving is allowed by default. Otherwise the control's setting
            // decides, and the tab's own AllowMoving is not consulted here.
            if ( null == this.m_tabControl )
                return true;

            return this.m_tabControl != null && this.m_tabControl.AllowTabMoving;
        }
    }


    bool IMonoTabItem.Enabled 
    { 
        get
        { 
            return this.EnabledResolved; 
        } 
    }

    int IMonoTabItem.FixedWidth 
    { 
        get
        { 
            return this.FixedWidth; 
        } 
    }

    bool IMonoTabItem.HotTrack { get { return ( this.m_tabControl != null && this.m_tabControl.HotTrackResolved ); } }

    int IMonoTabItem.Index 
    { 
        get
        { 
            return this.VisibleIndex; 
        } 
    }

    Size IMonoTabItem.ImageSize
    {
        get
        {
            // A tab with no control reports no image area.
            if (null == this.m_tabControl)
                return Size.Empty;

            Size size = this.m_tabControl.ImageSize;

            // The control's image size counts only if some appearance on this tab or its control
            // has set an Image. Otherwise Empty is returned, so no space is reserved for an image.
            bool appearanceSpecifiesImage =
                    (this.m_appearanceHolder != null && this.m_appearanceHolder.RootAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_hotTrackAppearanceHolder != null && this.m_hotTrackAppearanceHolder.RootAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_selectedAppearanceHolder != null && this.m_selectedAppearanceHolder.RootAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_activeAppearanceHolder != null && this.m_activeAppearanceHolder.RootAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_tabControl.HasAppearance && this.m_tabControl.Appearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_tabControl.HasHotTrackAppearance && this.m_tabControl.HotTrackAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
                    || (this.m_tabControl.HasSelectedTabAppearance && this.m_tabControl.SelectedTabAppearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image));

            if (!appearanceSpecifiesImage)
                return System.Drawing.Size.Empty;

            return size;
        }
    }

    object IMonoTabItem.Tag
    {
        get
        {
            return this.m_tabItemTag;
        }
        set
        {
            this.m_tabItemTag = value;
        }
    }

    string IMonoTabItem.Text
    {
        get
        {
            return this.Text;
        }
    }

    string IMonoTabItem.ToolTipText
    {
        get
        {
            return this.ToolTipText;
        }
    }

    bool IMonoTabItem.Visible
    {
        get
        {
            return this.VisibleResolved;
        }
    }

    internal Gtk.EventBox HeaderWidget
    {
        get
        {
            return this.m_headerWidget;
        }
    }

    internal Gtk.EventBox ContainerWidget
    {
        get
        {
            return this.m_containerWidget;
        }
    }

    public bool HotTrack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Active
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Active
    {
        get
        {
            // A tab without a control is never active, and setting Active on it is ignored.
            if (this.m_tabControl == null)
                return false;

            return this.m_tabControl.ActiveTab == this;
        }
        set
        {
            if (this.m_tabControl == null)
                return;

            // Setting false clears ActiveTab only when this tab is the active one. Deactivating an
            // inactive tab leaves the other tab active.
            if (value == true)
            {
                this.m_tabControl.ActiveTab = this;
            }
            else
            {
                if (this.m_tabControl.ActiveTab == this)
                {
                    this.m_tabControl.ActiveTab = null;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets appearance for the tab that's active (see Active).
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public MonoAppearanceBase ActiveAppearance
    {
        get
        {
            // The holder is created lazily on first read, so HasActiveAppearance stays false until
            // an appearance is actually assigned or read.
            if (this.m_activeAppearanceHolder == null)
            {
                this.m_activeAppearanceHolder = new MonoAppearanceHolder();

                this.m_activeAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }

            // The holder is rebound to the control's appearance collection on every access,
            // because the tab may gain a control after the holder was created.
            if (this.m_tabControl != null)
                this.m_activeAppearanceHolder.Collection = this.m_tabControl.Appearances;

            return this.m_activeAppearanceHolder.Appearance;
        }

        set
        {
            // When setting to the same, we aren't really changing anything.
            //
            if (this.m_activeAppearanceHolder != null && this.m_activeAppearanceHolder.HasAppearance && value == this.m_activeAppearanceHolder.Appearance)
                return;

            if (this.m_activeAppearanceHolder == null)
            {
                this.m_activeAppearanceHolder = new MonoAppearanceHolder();

                this.m_activeAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            }

            if (this.m_tabControl != null)
                this.m_activeAppearanceHolder.Collection = this.m_tabControl.Appearances;

            this.m_activeAppearanceHolder.Appearance = value;

            this.NotifyPropChange(MonoTabControlPropertyId.ActiveAppearance);

        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasActiveAppearance
    {
        get
        {
            return this.m_activeAppearanceHolder != null && this.m_activeAppearanceHolder.HasAppearance;
        }
    }

    /// <summary>
    /// Specifies whether the tab can be closed.
    /// </summary>
    /// <seealso cref="ResetAllowClosing"/>
    public MonoDefaultableBoolean AllowClosing
    {
        get
        {
            return this.m_allowClosing;
        }
        set
        {
            // An unchanged value returns before validation, so only actual changes can throw
            // InvalidEnumArgumentException.
            if (this.m_allowClosing == value)
                return;

            if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
                throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoDefaultableBoolean));

            this.m_allowClosing = value;

            this.NotifyPropChange(MonoTabControlPropertyId.AllowClosing);
        }
    }

    public bool AllowMoving
    {
        get
        {
            return this.m_allowMoving;
        }
        set
        {
            if (value == this.m_allowMoving)
                return;

            this.m_allowMoving = value;

            this.NotifyPropChange(MonoTabControlPropertyId.AllowMoving);
        }
    }

    /// <summary>
    /// Gets or sets appearance for the tab.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public MonoAppearanceBase Appearance
    {
        get
        {
            if (this.m_appearanceHolder == null)
            {
                this.m_appearanceHolder = new MonoAppearanceHolder();

                this.m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }

            if (this.m_tabControl != null)
                this.m_appearanceHolder.Collection = this.m_tabControl.Appearances;

            return this.m_appearanceHolder.Appearance;
        }
        set
        {
        	// When setting to the same, we aren't really changing anything.
        	//
        	if ( null != this.m_appearanceHolder && this.m_appearanceHolder.HasAppearance && value == this.m_appearanceHolder.Appearance )
        		return;

            if (this.m_appearanceHolder == null)
            {
                this.m_appearanceHolder = new MonoAppearanceHolder();

                this.m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }

            if (this.m_tabControl != null)
                this.m_appearanceHolder.Collection = this.m_tabControl.Appearances;

            this.m_appearanceHolder.Appearance = value;

            this.NotifyPropChange(MonoTabControlPropertyId.Appearance);
        }
    }

    /// <summary>
    /// Determines whether the appearance object holds an object. See <b>appearance</b> property.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasAppearance
    {
        get
        {
            return this.m_appearanceHolder != null && this.m_appearanceHolder.HasAppearance;
        }
    }

    /// <summary>
    /// Gets or sets the appearance of the client area of the tab. Client area is the section where the content of the tab appears.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public MonoAppearanceBase ClientAreaAppearance
    {
        get
        {
            if (this.m_clientAreaAppearanceHolder == null)
            {
                this.m_clientAreaAppearanceHolder = new MonoAppearanceHolder();

                this.m_clientAreaAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            }

            if (this.m_tabControl != null)
                this.m_clientAreaAppearanceHolder.Collection = this.m_tabControl.Appearances;

            return this.m_clientAreaAppearanceHolder.Appearance;
        }

        set
        {
        	// When setting to the same, we aren't really changing anything.
        	//
        	if ( null != this.m_clientAreaAppearanceHolder && this.m_clientAreaAppearanceHolder.HasAppearance && value == this.m_clientAreaAppearanceHolder.Appearance )
        		return;

            if (this.m_clientAreaAppearanceHolder == null)
            {
                this.m_clientAreaAppearanceHolder = new MonoAppearanceHolder();

                this.m_clientAreaAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            }

            if (this.m_tabControl != null)
                this.m_clientAreaAppearanceHolder.Collection = this.m_tabControl.Appearances;

            this.m_clientAreaAppearanceHolder.Appearance = value;

            this.NotifyPropChange(MonoTabControlPropertyId.ClientAreaAppearance);
        }
    }

    /// <summary>
    /// Determines whether the clientAreaAppearance object holds an object. See <b>ClientAreaAppearance</b> property.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasClientAreaAppearance
    {
        get
        {
            return this.m_clientAreaAppearanceHolder != null && this.m_clientAreaAppearanceHolder.HasAppearance;
        }
    }

    /// <summary>
    /// Specifies the alignment of the close button when X button for the tabs is enabled.
    /// </summary>
    /// <seealso cref="MonoTabCloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonAlignment"/>
    public MonoTabCloseButtonAlignment CloseButtonAlignment
    {
        get
        {
            return this.m_closeButtonAlignment;
        }
        set
        {
            if (this.m_closeButtonAlignment == value)
                return;

            // The equality check comes before the inherited check, so assigning the current value
            // to an inherited tab does not throw.
            this.VerifyCanBeModified();

            if (!Enum.IsDefined(typeof(MonoTabCloseButtonAlignment), value))
                throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonAlignment));

            this.m_closeButtonAlignment = value;

            this.NotifyPropChange(MonoTabControlPropertyId.CloseButtonAlignment);
        }
    }

    #region CloseButtonAlignmentResolved

    /// <summary>
    /// Specifies the resolved alignment of the close button when X button for the tabs is enabled. <see cref="CloseButtonAlignment"/> for more information.
    /// </summary>
    /// <seealso cref="MonoTabCloseButtonAlignment"/>
    /// <seealso cref="CloseButtonAlignment"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonAlignment"/>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public MonoTabCloseButtonAlignment CloseButtonAlignmentResolved
    {
        get
        {
            // Resolution order: this tab's non-default value, then the control's value when it
            // differs from its own default, otherwise AfterContent.
            if (this.ShouldSerializeCloseButtonAlignment())
                return this.CloseButtonAlignment;
            else if (this.m_tabControl != null && this.m_tabControl.ShouldSerializeTabCloseButtonAlignment())
                return this.m_tabControl.TabCloseButtonAlignment;

            return MonoTabCloseButtonAlignment.AfterContent;
        }
    }
    #endregion

    /// <summary>
    /// Specifies the close button visibility.
    /// </summary>
    /// <seealso cref="MonoTabCloseButtonVisibility"/>
    /// <seealso cref="CloseButtonVisibilityResolved"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonAlignment"/>
    public MonoTabCloseButtonVisibility CloseButtonVisibility
    {
        get
        {
            return this.m_closeButtonVisibility;
        }
        set
        {
            if (this.m_closeButtonVisibility == value)
                return;

            this.VerifyCanBeModified();

            if (!Enum.IsDefined(typeof(MonoTabCloseButtonVisibility), value))
                throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoTabCloseButtonVisibility));

            this.m_closeButtonVisibility = value;

            this.NotifyPropChange(MonoTabControlPropertyId.CloseButtonVisibility);
        }
    }

    #region CloseButtonVisibilityResolved

    /// <summary>
    /// Specifies the close button visibility that's in effect.
    /// </summary>
    /// <seealso cref="MonoTabCloseButtonVisibility"/>
    /// <seealso cref="CloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonVisibility"/>
    /// <seealso cref="MonoTabControlBase.TabCloseButtonAlignment"/>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public MonoTabCloseButtonVisibility CloseButtonVisibilityResolved
    {
        get
        {
            // Resolution order: this tab's non-default value, then the control's non-default
            // value, otherwise Always.
            if (this.ShouldSerializeCloseButtonVisibility())
                return this.CloseButtonVisibility;
            else if (this.m_tabControl != null && this.m_tabControl.ShouldSerializeTabCloseButtonVisibility())
                return this.m_tabControl.TabCloseButtonVisibility;

            return MonoTabCloseButtonVisibility.Always;
        }
    } 
    #endregion

    /// <summary>
    /// Indicates whether the tab is currently enabled.
    /// </summary>
    /// <remarks>
    /// <p class="body">When the tab has a tab page, the value is taken from the tab page.</p>
    /// </remarks>
    public bool Enabled
    {
        get
        {
            // When a tab page exists, the page's value is authoritative and is copied into
            // m_enabled on every read.
            if (m_tabPage != null) 
            {
                    // In design mode the value is read through the property descriptor
                    // of the tab page.
                    //
                    if (m_tabControl != null && m_tabControl.IsDesignMode && this.TabPage != null)
                    {	
                        // In design mode the value is read through the property descriptor rather
                        // than the page's Enabled property. The result is cached in m_enabled. If
                        // no such descriptor exists, the last cached value is returned.
                        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.TabPage);
                        if (props != null)
                        {
                            PropertyDescriptor prop = props["Enabled"];
                            if (prop != null)
                            {
                                m_enabled = (bool)prop.GetValue(TabPage);
                                return m_enabled;
                            }
                        }
                        return m_enabled;
                    }

                m_enabled = m_tabPage.Enabled;
            }

            return m_enabled;
        }
        set
        {
            this.VerifyCanBeModified();

            // The page is written only once the control is initialized. Before that, only the
            // tab's own flag changes; once a page exists, the getter reads the page's value
            // instead.
            if (m_tabControl != null && m_tabControl.Initialized && this.TabPage != null)
            {
                // We also need to set the underlying tab page's enabled.
                //
                this.TabPage.Enabled = value;
            }

            // Raises the Enabled change only when the stored flag actually differs.
            this.InternalSetEnabled(value);
        }
    }

    /// <summary>
    /// Gets or sets the fixed width of the tab.
    /// </summary>
    /// <seealso cref="ResetFixedWidth"/>
    public int FixedWidth
    {
        get
        {
            return this.m_fixedWidth;
        }
        set
        {
            if (value == this.m_fixedWidth)
                return;

            this.VerifyCanBeModified();

            // Zero means no fixed width, which is also the reset value. Negative widths throw.
            if (value < 0)
                throw new ArgumentException();

            this.m_fixedWidth = value;

            this.NotifyPropChange(MonoTabControlPropertyId.FixedWidth);
        }
    }

    internal bool HasTabPage
    {
        get
        {
            return null != this.m_tabPage;
        }
    }

    /// <summary>
    /// Specifies the appearance when mouse is over the tab.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public MonoAppearanceBase HotTrackAppearance
    {
        get
        {
            if (this.m_hotTrackAppearanceHolder == null)
            {
                this.m_hotTrackAppearanceHolder = new MonoAppearanceHolder();

                this.m_hotTrackAppearanceHolder.SubObjectPropChanged +=  this.SubObjectPropChangeHandler;
            }

            // If we don't have a control, simply return the appearance stored in the holder.
            //
            if (this.m_tabControl != null)
                this.m_hotTrackAppearanceHolder.Collection = this.m_tabControl.Appearances;

            return this.m_hotTrackAppearanceHolder.Appearance;
        }
        set
        {
        	// When setting to the same, we aren't really changing anything.
        	//
        	if ( null != this.m_hotTrackAppearanceHolder && this.m_hotTrackAppearanceHolder.HasAppearance && value == this.m_hotTrackAppearanceHolder.Appearance )
        		return;

            if (this.m_hotTrackAppearanceHolder == null)
            {
                this.m_hotTrackAppearanceHolder = new MonoAppearanceHolder();

                this.m_hotTrackAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }
 
            if (this.m_tabControl != null)
                this.m_hotTrackAppearanceHolder.Collection = this.m_tabControl.Appearances;

            this.m_hotTrackAppearanceHolder.Appearance = value;

            this.NotifyPropChange(MonoTabControlPropertyId.HotTrackAppearance);
        }
    }

    /// <summary>
    /// Determines whether the hotTrackAppearance object holds an object. See <b>HotTrackAppearance</b> property.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasHotTrackAppearance
    {
        get
        {
            return this.m_hotTrackAppearanceHolder != null && this.m_hotTrackAppearanceHolder.HasAppearance;
        }
    }

    /// <summary>
    /// <p class="body">The zero-based index of the tab within the Tabs collection of its tab control, or -1 when the tab has no control.</p>
    /// </summary>
    public int Index
    {
        get
        {
            if (this.m_tabControl == null)
                return -1;

            // Cache the index value so we don't have to search for it all the time.
            if ( m_index >= 0 && m_index < m_tabControl.Tabs.Count && this == m_tabControl.Tabs[m_index] )
                return m_index;
            
            // The result is cached even when it is -1. The range check above makes the next call
            // search again in that case.
            m_index = m_tabControl.Tabs.IndexOf(this) ;
            return m_index;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the tab currently has the mouse cursor over it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsHotTracked 
	{
		get;
		set;
	}

    /// <summary>
    /// Gets or sets a value indicating whether the tab is in a visible area of the tab control's display area.
    /// </summary>
    /// <seealso cref="EnsureTabInView"/>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsInView 
    {
		get;
		set;
	}
	

    /// <summary>
    /// Gets or sets the key of the tab.
    /// </summary>
    public override string Key
    {
        get
        {
            // Guarantees an empty string rather than whatever the base stores for an empty key.
            if (base.Key.Length > 0)
                return base.Key;
            else
                return string.Empty;
        }

        set
        {
            // The change notice fires only when the key actually changes.
            if (!base.Key.Equals(value))
            {
                base.Key = value;

                this.NotifyPropChange(MonoTabControlPropertyId.Key);
            }
        }
    }

    /// <summary>
    /// Read-only: Returns the row number that the tab appears in.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int RowNumber
    {
        get
        {
            // A tab without a control reports row 1.
            return this.m_tabControl != null
                ? this.m_tabControl.MonoTabManager.GetTabItemRowNumber(this) : 1;
        }
    }

    /// <summary>
    /// Specifies the appearance for the selected tab.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public MonoAppearanceBase SelectedAppearance
    {
        get
        {
            if (this.m_selectedAppearanceHolder == null)
            {
                this.m_selectedAppearanceHolder = new MonoAppearanceHolder();

                this.m_selectedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }

            if (this.m_tabControl != null)
                this.m_selectedAppearanceHolder.Collection = this.m_tabControl.Appearances;

            return this.m_selectedAppearanceHolder.Appearance;
        }
        set
        {
        	// When setting to the same, we aren't really changing anything.
        	//
        	if ( null != this.m_selectedAppearanceHolder && this.m_selectedAppearanceHolder.HasAppearance && value == this.m_selectedAppearanceHolder.Appearance )
        		return;

			if (this.m_selectedAppearanceHolder == null)
			{
			    this.m_selectedAppearanceHolder = new MonoAppearanceHolder();

				this.m_selectedAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
			
			if (this.m_tabControl != null)
			    this.m_selectedAppearanceHolder.Collection = this.m_tabControl.Appearances;
			
			this.m_selectedAppearanceHolder.Appearance = value;

			this.NotifyPropChange(MonoTabControlPropertyId.SelectedAppearance );
		}
	}

    /// <summary>
    /// Determines whether the selectedAppearance object holds an object. See <b>SelectedAppearance</b> property.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool HasSelectedAppearance
    {
        get
        {
            return this.m_selectedAppearanceHolder != null && this.m_selectedAppearanceHolder.HasAppearance;
        }
    }

    /// <summary>
    /// <p class="body">The TabControl property is a read-only object reference to the tab control that contains the Tab.</p>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public MonoTabControlBase TabControl
    {
        get
        {
            return this.m_tabControl;
        }
    }

    [Browsable(false)]
    public MonoTabPageControl TabPage
    {
        get
        {
            return this.m_tabPage;
        }
        set
        {
            if (value == this.m_tabPage)
                return;

            // Detaching removes the old page's Bin from the container. A later page can then be
            // added without the container holding two children.
            if (value == null && this.m_tabPage != null)
            {
                this.ContainerWidget.Remove(this.m_tabPage.Bin);
                this.m_tabPage = null;
            }
            else
            {
                // The old page is removed before the new one is added, so the container holds at
                // most one page.
                if (this.m_tabPage != null)
                    this.ContainerWidget.Remove(this.m_tabPage.Bin);

                if (value != null)
                {
                    this.m_tabPage = value;
                    // Fill docking makes the page take the whole content area.
                    this.m_tabPage.DockStyle = MonoDockStyle.Fill;
                    this.ContainerWidget.Add(m_tabPage.Bin);
                }
            }
        }
    }

    /// <summary>
    /// Returns or sets a value indicating the text that appears on the tab (in the tab header).
    /// </summary>
    public string Text
    {
        get
        {
            if (this.text != null)
                return this.text;

            // Return empty for null values.
            return string.Empty;

        }

        set
        {
            // Null is accepted and stored. The getter turns it into an empty string, while the
            // header label receives the raw value.
            if (value == this.text)
                return;

            this.VerifyCanBeModified();

            this.text = value;
            this.m_headerLabelExtender.LabelProp = value;
            
            this.NotifyPropChange( MonoTabControlPropertyId.Text );
        }
    }

    public string ToolTipText
    {
        get
        {
            if (!string.IsNullOrEmpty(m_toolTipText))
                return m_toolTipText;
            
            return string.Empty;
        }
        set
        {
            if (value == this.m_toolTipText)
                return;

            this.VerifyCanBeModified();

            this.m_toolTipText = value;

            this.NotifyPropChange(MonoTabControlPropertyId.ToolTipText);
        }
    }

    /// <summary>
    /// Indicates whether the tab is visible.
    /// </summary>
    public bool Visible
    {
        get
        {
            return this.m_visible;
        }
        set
        {
            if (value == this.m_visible)
                return;

            this.VerifyCanBeModified();
            this.m_visible = value;
            SetVisibleWidgets(value);

            this.NotifyPropChange(MonoTabControlPropertyId.Visible );
        }
    }

    /// <summary>
    /// <p class="body">
    /// Read/Write. Returns an index zero-based integer value that 
    /// indicates the position of the tab relative to other visible tabs. 
    /// </p>
    /// </summary>
    public int VisibleIndex
    {
        get
        {
            if (this.m_tabControl == null)
                return this.m_visibleIndex;

            return this.m_visibleIndex;
        }
        set
        {
        	// Assigning the current value is a no-op and does not throw, even without a control.
        	if ( value == this.VisibleIndex )
        		return;

            // Reordering needs a live, initialized control. A detached or disposing tab throws.
            if (null == this.m_tabControl || !this.m_tabControl.Initialized ||
                this.m_tabControl.Disposing || this.m_tabControl.IsDisposed)
                throw new InvalidOperationException();

            int tabCount = this.m_tabControl.Tabs.Count;
            // The valid range is 0 to Tabs.Count - 1. With 4 tabs, 4 throws. The check uses the
            // full tab count, hidden tabs included.
            if (value < 0 || value >= tabCount)
                throw new ArgumentOutOfRangeException();

            this.m_visibleIndex = value;
        }
    }

    #region Private/Internal Properties

        #region CachedVisibleIndex

    internal int CachedVisibleIndex
    {
        get
        {
            return this.m_cachedVisibleIndex;
        }
    }

        #endregion // CachedVisibleIndex

        #region EnabledResolved

    internal bool EnabledResolved
    {
        get
        {
            // The designer sees every tab as enabled, whatever the runtime value.
            if (null != this.m_tabControl && this.m_tabControl.IsDesignMode)
                return true;

            return this.Enabled;
        }
    }

        #endregion // EnabledResolved

    #region Inherited
    /// <summary>
    /// Returns or sets a boolean that indicates if this tab has been inherited.
    /// </summary>
    internal bool Inherited
    {
        get { return this.m_inherited; }
        set { this.m_inherited = value; }
    }
    #endregion Inherited

        #region IsAddRow

    internal bool IsAddRow
    {
        get { return MonoTab.isAddRow; }
    }

        #endregion // IsAddRow

    #region IsDefaultNonSelectedHotTrackedAppearance

    internal bool IsDefaultNonSelectedHotTrackedAppearance
    {
        get
        {
            return MonoTab.isDefaultNonSelectedHotTrackedAppearance;
        }
    }

    #endregion // IsDefaultNonSelectedHotTrackedAppearance

        #region ListIndex

    internal int ListIndex
    {
        get
        {
            return this.m_listIndex;
        }
    }

        #endregion // ListIndex

        #region ListObject

    internal object ListObject
    {
        get
        {
            return this.m_listObject;
        }
    }

        #endregion // ListObject
	
	#region SortValue

	internal object SortValue
	{
		get
		{
			return null;
		}
	}

	#endregion // SortValue	

        #region VisibleResolved

    internal bool VisibleResolved
    {
        get
        {
            // When in design mode, we always need to be visible.
            //
            if (null != this.m_tabControl && this.m_tabControl.IsDesignMode)
                return true;

            return this.Visible;
        }
    }

        #endregion // VisibleResolved

    #endregion // Private/Internal Properties

    /// <summary>
    /// Read-only: Returns the accessibility object for this tab.
    /// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public object AccessibilityObject
	{
		get
		{
			return this.m_accessibilityObject;
		}
	}

    #endregion

    #region Methods

        #region Public

    /// <summary>
    /// Closes the tab.
    /// </summary>
    public void Close()
    {
        this.Close(MonoTabCloseReason.CloseMethod);
    }

    /// <summary>
    /// </summary>
    /// <param name="reason"></param>
    internal void Close(MonoTabCloseReason reason)
    {
    }

    /// <summary>
    /// Ensures that this tab is within the view of the tab control.
    /// </summary>
    public void EnsureTabInView()
    {
    }

    #region Reposition

    /// <summary>
    /// Method to reposition this tab relative to the specified tab based on the specified value.
    /// </summary>
    /// <param name="relativeTab">Relative Tab, the specified tab relative position is based on</param>
    /// <param name="monoRelativePosition">Relative Position, current tab is to be placed. This enumerator defines the relation whether to place this tab before or after the specified tab</param>
    public void Reposition(MonoTab relativeTab, MonoRelativePosition monoRelativePosition)
    {
    }
	#endregion

    #region ResolveAppearance

    /// <summary>
    /// Resolves the specified appearance properties starting with the lowest level following the override model.
    /// </summary>
    /// <param name="appearance">The appearance object to update with the resolved properties.</param>
    /// <param name="requestedProps">The properties to resolve.</param>
    public void ResolveAppearance(ref MonoAppearanceData appearance, MonoAppearancePropFlags requestedProps)
    {
        this.ResolveAppearance(ref appearance, requestedProps, false);
    }

    /// <summary>
    /// Resolves the specified appearance properties starting with the lowest level following the override model.
    /// </summary>
    /// <param name="appearance">The appearance object to update with the resolved properties.</param>
    /// <param name="requestedProps">The properties to resolve.</param>
    /// <param name="excludeHotTrackSettings">Specifies whether hottrack settings are excluded from the resolution.</param>
    public void ResolveAppearance(ref MonoAppearanceData appearance, MonoAppearancePropFlags requestedProps,
        bool excludeHotTrackSettings)
    {
        // Only the Hot and Active bits are derived here. Selected is never set by this overload,
        // so the selected phases never run from it.
        MonoTabState tabState = MonoTabState.Normal;

        if (!excludeHotTrackSettings && this.IsHotTracked)
            tabState |= MonoTabState.Hot;

        if (this.Active)
            tabState |= MonoTabState.Active;

        this.ResolveAppearance(ref appearance, requestedProps, tabState);
    }

    /// <summary>
    /// Resolves the specified appearance properties starting with the lowest level following the override model.
    /// </summary>
    /// <param name="appearance">The appearance object to update with the resolved properties.</param>
    /// <param name="requestedProps">The properties to resolve.</param>
    /// <param name="state">The state to resolve.</param>
    public void ResolveAppearance(ref MonoAppearanceData appearance, MonoAppearancePropFlags requestedProps,
        MonoTabState state)
    {
        this.ResolveAppearance(ref appearance, ref requestedProps, state, false);
    }
    #endregion

        #endregion // Public

    internal void CacheVisibleIndex()
    {
        // Takes a snapshot of VisibleIndex that later reordering does not change.
        this.m_cachedVisibleIndex = this.VisibleIndex;
    }

    internal void CleanTabPage()
    {
        this.CleanTabPage(false);
    }

    internal void CleanTabPage(bool disposeTabPage)
    {
        // Runs only for a tab that no longer has an owning control and whose page is still alive.
        // It is the counterpart of DestroyTabPage, which requires an owner.
        if (null == this.m_tabPage || null != this.m_tabControl ||
            this.m_tabPage.IsDisposed || this.m_tabPage.Disposing)
            return;

        if (this.m_tabPage.HasReparentedSharedControls)
        {
            this.m_tabPage.HasReparentedSharedControls = false;
        }

        // A page never placed in a tab control has nothing to detach from. Only the dispose request
        // is honoured in that case.
        if (this.m_tabPage.TabControl == null)
        {
            if (disposeTabPage)
                this.m_tabPage.Dispose();
            return;
        }

        // Also detach the page from its tab control.
        //
        this.m_tabPage.TabControl.Controls.Remove(this.m_tabPage);
        // The page is detached from the control before it is disposed, so the control does not
        // keep a reference to a disposed child.
        this.m_tabPage.InitializeTabControl(null);

        if (disposeTabPage)
            this.m_tabPage.Dispose();
    }

    internal void DestroyTabPage()
    {
        if (null == this.m_tabPage || null == this.m_tabControl ||
            this.m_tabPage.IsDisposed || this.m_tabPage.Disposing)
            return;

        System.ComponentModel.ISite site = this.m_tabControl.Site;
        IDesignerHost designerHost = null;
        if (site != null)
            designerHost = site.GetService(typeof(IDesignerHost)) as IDesignerHost;

        if (this.m_tabPage.HasReparentedSharedControls)
        {
            this.m_tabPage.HasReparentedSharedControls = false;
        }

        // Going through the designer host lets the design surface record the page's removal.
        // Without a designer, the page is simply disposed.
        if (designerHost != null)
            designerHost.DestroyComponent(this.m_tabPage);
        else
            this.m_tabPage.Dispose();

        // The reference is cleared so that a second call returns early at the null check.
        this.m_tabPage = null;
    }

    #region InitControl

    internal void InitControl(MonoTabControlBase tabControl)
    {
        // Ownership is set only once. A tab that already has a control keeps it, but its page is
        // still initialized below.
        if (null == this.m_tabControl)
        {
            this.InternalSetOwningControl(tabControl);

            if (null != this.m_tabControl)
            {
                // Holders created before the tab had a control now point at the control's shared
                // appearance collection.
                if (null != this.m_appearanceHolder)
                    this.m_appearanceHolder.Collection = this.m_tabControl.Appearances;

                if (null != this.m_hotTrackAppearanceHolder)
                    this.m_hotTrackAppearanceHolder.Collection = this.m_tabControl.Appearances;

                if (null != this.m_selectedAppearanceHolder)
                    this.m_selectedAppearanceHolder.Collection = this.m_tabControl.Appearances;

                if (null != this.m_activeAppearanceHolder)
                    this.m_activeAppearanceHolder.Collection = this.m_tabControl.Appearances;

                if (null != this.m_clientAreaAppearanceHolder)
                    this.m_clientAreaAppearanceHolder.Collection = this.m_tabControl.Appearances;
            }
        }

        if (null != this.m_tabPage)
            this.m_tabPage.InitializeTab(this);

        // The serialized selection is applied once and then cleared, so later InitControl calls do
        // not re-activate this tab.
        if (this.m_selectedWhenSerialized && null != this.m_tabControl)
        {
            this.TabControl.ActiveTab = this;
            this.m_selectedWhenSerialized = false;

            // In design mode the tab is also recorded as the initial selection, so the converter
            // below writes it out again.
            if (this.TabControl.IsDesignMode)
                this.TabControl.InitialSelectedTab = this;
        }
    }
    #endregion InitControl

    /// <summary>
    /// Called from the OnRemovedFromCollection of the
    /// collection to associate this object with its collection.
    /// </summary>
    /// <param name="collection">The collection from
    /// which this object has been removed.</param>
    internal void InternalOnRemovedFromCollection(KeyedSubObjectsCollectionBase collection)
    {
        this.OnRemovedFromCollection(collection);
    }

    internal void InternalSetEnabled(bool value)
    {
        if (value == this.m_enabled)
            return;

        this.m_enabled = value;

        this.NotifyPropChange(MonoTabControlPropertyId.Enabled);
    }

        #region Unused SetIsAddRow

    internal void InternalSetIsAddRow(bool val)
    {
    }

        #endregion // Unused SetIsAddRow

        #region InternalSetListIndex

    internal void InternalSetListIndex(int listIndex)
    {
        this.m_listIndex = listIndex;
    }

        #endregion // InternalSetListIndex

        #region InternalSetListObject

    internal void InternalSetListObject(object listObject)
    {
        this.m_listObject = listObject;
    }

        #endregion // InternalSetListObject

    internal bool IsMnemonic(char charCode)
    {
        String mne = this.Text;
        // Text shorter than two characters cannot hold a mnemonic marker and its letter, so it is
        // rejected without asking MonoControl.
        if (mne == null || mne.Length < 2)
            return false;
        else
            return MonoControl.IsMnemonic(charCode, mne);
    }

        #region ResetListIndex

    /// <summary>
    /// The list index and list object are replaced together so they always refer to the same item.
    /// </summary>
    internal void ResetListIndex(int listIndex, object listObject)
    {
        this.m_listIndex = listIndex;
        this.m_listObject = listObject;
    }

        #endregion // ResetListIndex

    #endregion Methods

    #region SetApperanceOwnerControl

    /// <summary>
    /// Sets this tab's tab control.
    /// </summary>
    /// <param name="tabControl">New tabControl to set.</param>
    private void InternalSetOwningControl(MonoTabControlBase tabControl)
    {
        this.m_tabControl = tabControl;

        if (this.m_tabControl != null)
        {
            // Assigning an owner also makes the owner's Tabs the primary collection. Passing null
            // leaves PrimaryCollection unchanged.
            PrimaryCollection = this.m_tabControl.Tabs;
        }
    }

    #endregion SetApperanceOwnerControl

    #region ResolveAppearance

    private enum AppearanceResolutionPhase
    {
        HotTrack,
        Active, 
        Selected, 
        Tab, 
        Final,
        HotTrackSelected
    }

    private void ResolveAppearancePhase(AppearanceResolutionPhase phase, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, 
        bool resolvingPageArea)
    {
    }		

    #region ResolveAppearance

    /// <summary>
    /// The phases run from highest to lowest priority: hot-track, active, selected, the tab's own
    /// settings, then final defaults. Each phase may clear the flags it filled, and the remaining
    /// phases are skipped once requestedProps reaches zero. Hot state requires an owning control,
    /// because StyleResolved is read from it.
    /// </summary>
    internal void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, 
        MonoTabState state, bool resolvingPageArea)
    {
        if ((state & MonoTabState.Hot) == MonoTabState.Hot)
        {
            switch (this.m_tabControl.StyleResolved)
            {
                // These styles take no hot-track appearance, so a hot tab resolves the same as a
                // non-hot one.
                case MonoTabControlStyle.Wizard:
                case MonoTabControlStyle.NotePage:
                case MonoTabControlStyle.NotePageFlat:
                    break;
                case MonoTabControlStyle.Excel:
                default:
                    // When a tab is both hot and selected, the hot-selected phase runs before
                    // plain hot-track so that it wins for the properties it sets.
                    if ((state & MonoTabState.Selected) == MonoTabState.Selected)
                        this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.HotTrackSelected, ref appearance, ref requestedProps, resolvingPageArea);

                    this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.HotTrack, ref appearance, ref requestedProps, resolvingPageArea);
                    break;
            }
        }

        if (requestedProps != (MonoAppearancePropFlags)0 &&
            (state & MonoTabState.Active) == MonoTabState.Active)
            this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.Active, ref appearance, ref requestedProps, resolvingPageArea);

        if (requestedProps != (MonoAppearancePropFlags)0 &&
            (state & MonoTabState.Selected) == MonoTabState.Selected)
            this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.Selected, ref appearance, ref requestedProps, resolvingPageArea);

        if (requestedProps != (MonoAppearancePropFlags)0)
            this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.Tab, ref appearance, ref requestedProps, resolvingPageArea);

        // Final runs only when some property is still unresolved after all other phases.
        if (requestedProps == (MonoAppearancePropFlags)0)
            return;

        this.ResolveAppearancePhase(MonoTab.AppearanceResolutionPhase.Final, ref appearance, ref requestedProps, resolvingPageArea);
    }
    #endregion // Resolve Appearance

    #endregion // ResolveAppearance

    #region UltraTabTypeConverter

    /// <summary>
    /// Extended TypeConverter that provides custom serialization for the tab.
    /// </summary>
    public sealed class UltraTabTypeConverter : ExpandableObjectConverter
    {
        #region CanConvertTo

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(InstanceDescriptor)) ||
                base.CanConvertTo(context, destinationType);
        }

        #endregion // CanConvertTo

        #region ConvertTo

        /// <summary>
        /// Method for providing custom ConvertTo serialization of tabs.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo instance. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (null == destinationType)
            {
                throw new ArgumentNullException("LE_ArgumentNullException_0");
            }

            if ((destinationType == typeof(InstanceDescriptor)) && (value is MonoTab))
            {
                MonoTab p = (MonoTab)value;
                // A tab counts as selected only when it is its control's InitialSelectedTab. That
                // picks the constructor overload with a single bool argument.
                bool selected = p.TabControl != null && p == p.TabControl.InitialSelectedTab;
                Type type = typeof(MonoTab);

                ConstructorInfo  member = type.GetConstructor( selected ? new Type[] { typeof(bool) } : new Type[0] );

                // When MonoTab has no matching constructor, the converter falls through to the
                // base conversion.
                if (null != member) 
                {
                    return selected ?
                        new InstanceDescriptor(member, new object[]{true}, false) :
                        new InstanceDescriptor(member, new object[0], false);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion // ConvertTo

    }

    #endregion UltraTabTypeConverter
  }
}
