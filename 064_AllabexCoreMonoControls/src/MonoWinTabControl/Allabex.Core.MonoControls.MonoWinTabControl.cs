using System;
using Allabex.Core.MonoControls.Mdi;
using System.Security.Permissions;
using System.Security;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
    #region Tab Control Style
    /// <summary>
    /// MonoTabControl styles
    /// </summary>
    public enum MonoTabControlStyle
    {
        /// <summary>
        /// Default style
        /// </summary>
        Default = 0,

        /// <summary>
        /// PropertyPageAppearance style
        /// </summary>
        PropertyPage = 1,

        /// <summary>
        /// PropertyPage Selected style
        /// </summary>
        PropertyPageSelected = 2,

        /// <summary>
        /// PropertyPage Flat style
        /// </summary>
        PropertyPageFlat = 3,

        /// <summary>
        /// PropertyPage 2003 style
        /// </summary>
        PropertyPage2003 = 4,

        /// <summary>
        /// State Buttons style
        /// </summary>
        StateButtons = 5,

        /// <summary>
        /// Visual Studio style
        /// </summary>
        VisualStudio = 6,

        /// <summary>
        /// Flat style
        /// </summary>
        Flat = 7,

        /// <summary>
        /// Wizard style
        /// </summary>
        Wizard = 8,

        /// <summary>
        /// Excel style
        /// </summary>
        Excel = 9,

        /// <summary>
        /// Note Page style
        /// </summary>
        NotePage = 10,

        /// <summary>
        /// Note Page Flat style
        /// </summary>
        NotePageFlat = 11,

        /// <summary>
        /// Visual Studio 2005 style
        /// </summary>
        VisualStudio2005 = 12,

        /// <summary>
        /// Office 2007 Ribbon style
        /// </summary>
        Office2007Ribbon = 13,
    } 
    #endregion //Tab Control Style

    #region Navigation Style
    /// <summary>
    /// Default is 0, so an unset navigation style reads as Default.
    /// </summary>
    public enum MonoNavigationStyle
    {
        Default,
        Activate,
        AutoSelect
    } 
    #endregion //Navigation Style

    #region MonoTabControlPropertyId
    /// <summary>
    /// Identifies the properties of the tab control
    /// </summary>
    public enum MonoTabControlPropertyId
    {
        /// <summary>
        /// Numbering starts at 1 and no member has the value 0, so a default-initialized
        /// MonoTabControlPropertyId does not name any property.
        /// </summary>
        AllowMoving = 1,
        AllowTabMoving = 2,
        Appearance = 3,
        Appearances = 4,
        DataMember = 5,
        DataSource = 6,
        Enabled = 7,
        ExcludedSharedControls = 8,
        HotTrack = 9,
        HotTrackAppearance = 10,
        Key = 11,
        ImageList = 12,
        ImageSize = 13,
        ImageTransparentColor = 14,
        MaxVisibleTabRows = 15,
        MultiRowSelectionStyle = 16,
        ScrollTrackExtent = 17,
        ScrollButtonTypes = 18,
        SelectedAppearance = 19,
        SelectedTabAppearance = 20,
        SharedControls = 21,
        ShowToolTips = 22,
        Style = 23,
        TabKeyMember = 24,
        TabLayoutStyle = 25,
        TabOrientation = 26,
        TabPadding = 27,
        TabPageMargins = 28,
        Tabs = 29,
        TabPageSize = 30,
        TabSize = 31,
        TabTextMember = 32,
        Text = 33,
        TextOrientation = 34,
        ToolTipText = 35,
        ToolTipTextMember = 36,
        UseMnemonics = 37,
        Visible = 38,
        SortDirection = 39,
        SortMember = 40,
        FixedWidth = 41,
        MaxTabWidth = 42,
        AutoSelect = 43,
        AutoSelectDelay = 44,
        ScrollButtons = 45,
        TabsPerRow = 46,
        InterRowSpacing = 47,
        InterTabSpacing = 48,
        ScaleImages = 49,
        ScrollButtonStyle = 50,
        ShowButtonSeparators = 51,
        TabButtonStyle = 52,
        NavigationStyle = 53,
        ActiveAppearance = 54,
        ActiveTabAppearance = 55,
        ScrollArrowStyle = 56,
        MinTabWidth = 57,
        ScrollButtonAppearance = 58,
        ScrollTrackAppearance = 59,
        TabHeaderAreaAppearance = 60,
        ClientAreaAppearance = 61,
        ViewStyle = 62,
        ShowPartialTabs = 63,
        ShowTabListButton = 64,
        TabListButtonAppearance = 65,
        SpaceAfterTabs = 66,
        SpaceBeforeTabs = 67,
        UseHotTracking = 68,
        AllowTabClosing = 69,
        TabCloseButtonAlignment = 70,
        CloseButtonAlignment = 71,
        CloseButtonLocation = 72,
        AllowClosing = 73,
        CloseButtonVisibility = 74,
        TabCloseButtonVisibility = 75,
        CloseButtonAppearance = 76,
        HotTrackCloseButtonAppearance = 77,
        PressedCloseButtonAppearance = 78,
    }
    #endregion //MonoTabControlPropertyId

    #region MonoTabControlStates
    /// <summary>
    /// MonoTabControlStates indicating the current state and property settings
    /// </summary>
    [Flags]
    public enum MonoTabControlStates
    {
        /// <summary>
        /// The first Tab is active, disabled or has SelectTabAction.Activate
        /// </summary>
        FirstTab = 1,

        /// <summary>
        /// The last Tab is active, disabled or has SelectTabAction.Activate
        /// </summary>
        LastTab = 2,

        /// <summary>
        /// The first Tab is in the first Tab row
        /// </summary>
        FirstTabRow = 4,

        /// <summary>
        /// The last Tab is in the last Tab row
        /// </summary>
        LastTabRow = 8,

        /// <summary>
        /// You are in the multi-row mode and more than 1 row is displayed
        /// </summary>
        IsMultiRow = 16,

        /// <summary>
        /// It is a tab control
        /// </summary>
        TabControl = 32,

        /// <summary>
        /// It is a tab strip control
        /// </summary>
        TabStripControl = 64,

        /// <summary>
        /// The Tabs are vertical
        /// </summary>
        TabOrientationVertiical = 128,

        /// <summary>
        /// The Tabs are visible
        /// </summary>
        TabsDisplayed = 256,

        /// <summary>
        /// The active Tab is selected
        /// </summary>
        ActiveTabIsSelected = 512,

        /// <summary>
        /// The active Tab can be closed
        /// </summary>
        ActiveTabCanBeClosed = 1024,

        /// <summary>
        /// The wizard style is used
        /// </summary>
        WizardStyle = 2048,

    }

    #endregion // MonoTabControlStates

    #region MonoTabControlAction

    /// <summary>
    /// Actions sent to MonoWinTabControl. Can be mapped to individual keys.
    /// </summary>
    public enum MonoTabControlAction
    {
        /// <summary>
        /// Activates the last visible Tab in the next page
        /// </summary>
        ActivateTabNextPage = 1,

        /// <summary>
        /// Activates the first visible Tab in the previous page
        /// </summary>
        ActivateTabPreviousPage,

        /// <summary>
        /// Activates the first visible Tab in the group
        /// </summary>
        ActivateFirstTab,

        /// <summary>
        /// Activates the last visible Tab in the group
        /// </summary>
        ActivateLastTab,

        /// <summary>
        /// Activates the next visible Tab in the group
        /// </summary>
        ActivateNextTab,

        /// <summary>
        /// Activates the previous visible Tab in the group
        /// </summary>
        ActivatePreviousTab,

        /// <summary>
        /// Activates the last visible Tab of the next Tab row in the group
        /// </summary>
        ActivateTabNextRow,

        /// <summary>
        /// Activates the first visible Tab of the previous Tab row in the group
        /// </summary>
        ActivateTabPreviousRow,

        /// <summary>
        /// Selects the last visible Tab in the next page
        /// </summary>
        SelectTabNextPage,

        /// <summary>
        /// Selects the first visible Tab in the previous page
        /// </summary>
        SelectTabPreviousPage,

        /// <summary>
        /// Selects the first visible Tab in the group
        /// </summary>
        SelectFirstTab,

        /// <summary>
        /// Selects the last visible Tab in the group
        /// </summary>
        SelectLastTab,

        /// <summary>
        /// Selects the next visible Tab in the group
        /// </summary>
        SelectNextTab,

        /// <summary>
        /// Selects the previous visible Tab in the group
        /// </summary>
        SelectPreviousTab,

        /// <summary>
        /// Selects the last visible Tab of the next Tab row in the group
        /// </summary>
        SelectTabNextRow,

        /// <summary>
        /// Selects the first visible Tab of the previous Tab row in the group
        /// </summary>
        SelectTabPreviousRow,

        /// <summary>
        /// Selects the currently active Tab
        /// </summary>
        SelectActiveTab,

        /// <summary>
        /// Moves navigation left within the list of Tabs, switching Tab rows if necessary
        /// </summary>
        NavigateLeft,

        /// <summary>
        /// Moves navigation right within the list of Tabs, switching Tab rows if necessary
        /// </summary>
        NavigateRight,

        /// <summary>
        /// Moves navigation up within the list of Tabs
        /// </summary>
        NavigateUp,

        /// <summary>
        /// Moves navigation down within the list of Tabs
        /// </summary>
        NavigateDown,

        /// <summary>
        /// Moves navigation to the last Tab of the current Tab row
        /// </summary>
        NavigateToLastTab,

        /// <summary>
        /// Moves navigation to the first Tab of the current Tab row
        /// </summary>
        NavigateToFirstTab,

        /// <summary>
        /// Moves navigation to the last Tab of the next page
        /// </summary>
        NavigatePageDown,

        /// <summary>
        /// Moves navigation to the first Tab of the previous page
        /// </summary>
        NavigatePageUp,

        /// <summary>
        /// Moves navigation to the next Tab row
        /// </summary>
        NavigateNextRow,

        /// <summary>
        /// Moves navigation to the previous Tab row
        /// </summary>
        NavigatePreviousRow,

        /// <summary>
        /// Moves navigation to the next Tab
        /// </summary>
        NavigateNextTab,

        /// <summary>
        /// Moves navigation to the previous Tab
        /// </summary>
        NavigatePreviousTab,

        /// <summary>
        /// Closes the active Tab
        /// </summary>
        CloseActiveTab,
    } 
    #endregion MonoTabControlAction

    #region TabControl Related Delegates

    #region TabPageResizedEventHandler
    /// <summary>
    /// Informs of a change in a TabPage's size, when the <see cref="MonoWinTabControl.Style"/> is <see cref="MonoTabControlStyle.PropertyPage"/>
    /// </summary>
    [Serializable()]
    public delegate void TabPageResizedEventHandler( object sender, TabPageResizedEventArgs e ); 
    #endregion // TabPageResizedEventHandler

    #region TabMovingEventHandler
    /// <summary>
    /// Informs of a tab being moved
    /// </summary>
    [Serializable()]
    public delegate void TabMovingEventHandler( object sender, TabMovingEventArgs e ); 
    #endregion // TabMovingEventHandler

    #region TabMovedEventHandler
    /// <summary>
    /// Informs of a tab being moved
    /// </summary>
    [Serializable()]
    public delegate void TabMovedEventHandler( object sender, TabMovedEventArgs e ); 
    #endregion // TabMovedEventHandler

    #region SelectedTabChangingEventHandler
    /// <summary>
    /// Informs of a  <see cref="TabItem"/> being selected
    /// </summary>
    [Serializable()]
    public delegate void SelectedTabChangingEventHandler( object sender, SelectedTabChangingEventArgs e ); 
    #endregion // SelectedTabChangingEventHandler

    #region SelectedTabChangedEventHandler
    /// <summary>
    /// Informs that a tab has been selected
    /// </summary>
    [Serializable()]
    public delegate void SelectedTabChangedEventHandler( object sender, SelectedTabChangedEventArgs e ); 
    #endregion // SelectedTabChangedEventHandler

    #region TabClosingEventHandler
    /// <summary>
    /// Informs that a tab is about to be closed
    /// </summary>
    [Serializable()]
    public delegate void TabClosingEventHandler( object sender, TabClosingEventArgs e );
    #endregion // TabClosingEventHandler

    #region TabClosedEventHandler
    /// <summary>
    /// Informs that a tab has been closed.
    /// </summary>
    [Serializable()]
    public delegate void TabClosedEventHandler( object sender, TabClosedEventArgs e ); 
    #endregion // TabClosedEventHandler

    #region PerformingActionEventHandler
    /// <summary>
    /// Informs that an action is about to be performed.
    /// </summary>
    [Serializable()]
    public delegate void PerformingActionEventHandler( object sender, PerformingActionEventArgs e ); 
    #endregion // PerformingActionEventHandler

    #region PerformedActionEventHandler
    /// <summary>
    /// Informs that an action has been performed.
    /// </summary>
    [Serializable()]
    public delegate void PerformedActionEventHandler( object sender, PerformedActionEventArgs e ); 
    #endregion // PerformedActionEventHandler

    #region ActiveTabChangingEventHandler
    /// <summary>
    /// Informs that the active tab is about to be changed.
    /// </summary>
    [Serializable()]
    public delegate void ActiveTabChangingEventHandler( object sender, ActiveTabChangingEventArgs e ); 
    #endregion // ActiveTabChangingEventHandler

    #region ActiveTabChangedEventHandler
    /// <summary>
    /// Informs that the active tab has changed.
    /// </summary>
    [Serializable()]
    public delegate void ActiveTabChangedEventHandler( object sender, ActiveTabChangedEventArgs e ); 
    #endregion // ActiveTabChangedEventHandler
    #endregion //TabControl Related Delegates

}
