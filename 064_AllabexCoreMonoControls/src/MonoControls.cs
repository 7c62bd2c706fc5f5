/*
 * Declares the shared enumerations, bit-flag sets, event-handler delegate signatures and two
 * interfaces used across the control library's namespaces: root controls, app styling, data
 * binding, buttons, docking, the Gtk# dock widgets and the explorer bar. It holds no methods or
 * state, so nothing here runs on its own; other types store these values and raise events through
 * these delegates. Members without explicit values number from zero in declaration order. Flag
 * sets give each member its own bit so that members can be combined with bitwise OR and tested
 * with bitwise AND. One layout-sensitive struct mirrors part of a native Gdk scroll event.
 */
using System;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

// WinForms Gtk# Port

namespace Allabex.Core.MonoControls
{
	// Summary:
	//     Specifies a system sound to play.
	[Flags()]
	public enum SoundFlags
	{
		// Summary:
		//     The sound is played synchronously, and PlaySound returns after the sound event
		//     completes.
		Synchronous = 0,
		//
		// Summary:
		//     The sound is played asynchronously, and PlaySound returns immediately after the
		//     sound event begins. This is the default value.
		Asynchronous = 0x0001,
		//
		// Summary:
		//     No default sound event is used. If the sound cannot be found, PlaySound returns
		//     without playing a sound.
		NoDefault = 0x0002,
		//
		// Summary:
		//     The sound plays repeatedly until PlaySound is called again with the pszSound parameter
		//     set to NULL. You must also specify the Asynchronous flag to indicate an asynchronous
		//     sound event.
		Loop = 0x0008,
		//
		// Summary:
		//     The sound event is not stopped if PlaySound is called while another sound event
		//     is playing.
		NoStop = 0x0010,
		//
		// Summary:
		//     Return immediately if the sound driver is busy
		NoWait = 0x00002000
	}
	
	/// <summary>
	/// Implicit values run from Selecting = 0 to Deselected = 3, so default(TabControlAction) is
	/// Selecting.
	/// </summary>
	public enum TabControlAction
	{
		Selecting,
		Selected,
		Deselecting,
		Deselected
	}
	
	/// <summary>
	/// Both tab handlers follow the standard (sender, e) event shape, and only the type of the
	/// argument object differs.
	/// </summary>
	public delegate void TabControlCancelEventHandler( object sender, TabControlCancelEventArgs e );
	public delegate void TabControlEventHandler(object sender, TabControlEventArgs e);
	
	internal enum TargetType
	{
		String,
		RootWindow
	}
	
	public enum TextDataFormat
	{
		Text,
		UnicodeText,
		Rtf,
		Html,
		CommaSeparatedValue
	}
	
	public enum TextFlowDirection
	{
		Horizontal,
		Vertical
	}
	
	/// <summary>
	/// Standard is 0 and Default is 1, so an uninitialized field of this type reads as Standard,
	/// not Default.
	/// </summary>
	public enum ToolTipDisplayStyle
	{
		Standard,
		Default,
		BalloonTip,
		Office2007,
		WindowsVista
	}
	// Summary:
	//     Represents the method that handles the ValueListChanged event of a Allabex.Core.MonoControls.MonoGtkEditors.ValueList.
	//
	// Parameters:
	//   sender:
	//     The source of the event.
	//
	//   e:
	//     A Allabex.Core.MonoControls.MonoGtkEditors.ValueListChangedEventArgs that contains the event data.
	public delegate void ValueListChangedEventHandler ( object sender , Allabex.Core.MonoControls.MonoGtkEditors.ValueListChangedEventArgs e ) ;
}

namespace Allabex.Core.MonoControls.AppStyling
{
	
	/// <summary>
	/// Stored as a byte, which holds all seven values from 0 to 6. default(MonoResolutionOrder) is
	/// Default.
	/// </summary>
	public enum MonoResolutionOrder : byte
	{
		Default,
		ControlThenApplication,
		ApplicationThenControl,
		ApplicationOnly,
		ControlOnly,
		None,
		StyleFirst
	}
	
	/// <summary>
	/// Each member is one distinct bit of a 64-bit long, so states can be combined, e.g. Selected |
	/// HotTracked = 0x6. A long is needed because Horizontal (0x80000000) already exceeds
	/// int.MaxValue and the later members reach bit 39 (ActiveCell = 0x8000000000). Each member
	/// also carries an attribute that places it in a MonoRoleStateCategory.
	/// </summary>
	public enum MonoRoleState : long
	{
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Normal = 0x00000001,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Selected = 0x00000002,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		HotTracked = 0x00000004,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Pressed = 0x00000008,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Active = 0x00000010,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		EditMode = 0x00000020,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		DataError = 0x00000040,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FormulaError = 0x00000080,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		EmptyRow = 0x00000100,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FilterRow = 0x00000200,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FilteredIn = 0x00000400,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FilteredOut = 0x00000800,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		HasActiveFilters = 0x00001000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FixedColumn = 0x00002000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		FixedRow = 0x00004000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		GroupByColumn = 0x00008000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		RowHotTracked = 0x00010000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		MergedCell = 0x00020000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		AlternateItem = 0x00040000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		AddRow = 0x00080000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		TemplateAddRow = 0x00100000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		GroupByRow = 0x00200000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Expanded = 0x00400000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Focused = 0x00800000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		ReadOnly = 0x01000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		VisitedLink = 0x02000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Checked = 0x04000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Unchecked = 0x08000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		Indeterminate = 0x10000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Floating = 0x20000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Vertical = 0x40000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Horizontal = 0x80000000,
		/// <summary>
		/// RecentlyUsed is bit 32 (0x100000000), the first value that cannot fit in 32 bits at all.
		/// </summary>
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		RecentlyUsed = 0x100000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		HasActivity = 0x200000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		ActivePreviewPage = 0x400000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		CardView = 0x800000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		Collapsed = 0x1000000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Common)]
		HotTrackSelected = 0x2000000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Other)]
		HotTrackExpanded = 0x4000000000,
		[Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategoryAttribute(Allabex.Core.MonoControls.AppStyling.Runtime.MonoRoleStateCategory.Grid)]
		ActiveCell = 0x8000000000,
	}
	
	/// <summary>
	/// A byte-backed enum with None = 0 as its default value.
	/// </summary>
	internal enum MonoStyleLoadOption : byte
	{
		None,
		ValidateAndDiscard,
		ValidateAndStore
	}
	
	
	
	/// <summary>
	/// Numbering starts at 1, so ButtonStyle is 2 and default(MonoStyleProperty), which is 0,
	/// matches no named member.
	/// </summary>
	internal enum MonoStyleProperty
	{
		BorderStyle = 1,
		ButtonStyle,
	}
	
	/// <summary>
	/// A byte-backed enum whose values run from Default = 0 to Office2010 = 8.
	/// </summary>
	public enum MonoViewStyle : byte
	{
		Default,
		Standard,
		Office2000,
		OfficeXp,
		Office2003,
		VisualStudio2005,
		Office2007,
		ScenicRibbon,
		Office2010,
	}
}

namespace Allabex.Core.MonoControls.AppStyling.Runtime
{
	/// <summary>
	/// The values are explicit and spaced by 10 (Common = 10 through Other = 40), so 0 is not a
	/// named category.
	/// </summary>
	public enum MonoRoleStateCategory
	{
		Common = 10,
		Editor = 20,
		Grid = 30,
		Other = 40
	}
	
	/// <summary>
	/// Resources and StyleSets are single bits (0x01 and 0x02), so combining them gives 0x03.
	/// </summary>
	[Flags()]
	public enum MonoStyleLibraryCategories
	{
		Resources = 0x01,
		StyleSets = 0x02,
		/// <summary>
		/// -1 has every bit set, so All &amp; Resources is nonzero and All includes any flag,
		/// including flags not yet declared.
		/// </summary>
		All = -1
	}
}

namespace Allabex.Core.MonoControls.Binding
{
	/// <summary>
	/// Extends IComponent, so an implementer must also supply the IComponent members alongside the
	/// two binding properties declared here.
	/// </summary>
	public interface IMonoBindableComponent : System.ComponentModel.IComponent
	{
		/// <summary>
		/// Readable and replaceable through this interface.
		/// </summary>
		MonoBindingContext BindingContext
		{
			get;
			set;
		}
		
		/// <summary>
		/// Get-only here, so callers change bindings by working on the returned collection rather
		/// than by assigning a new one.
		/// </summary>
		MonoControlBindingsCollection DataBindings
		{
			get;
		}
	}
	
	/// <summary>
	/// Exposes one currency manager directly plus a lookup that takes a string argument and returns
	/// another MonoCurrencyManager.
	/// </summary>
	public interface IMonoCurrencyManagerProvider
	{
		MonoCurrencyManager CurrencyManager
		{
			get;
		}
		
		MonoCurrencyManager GetRelatedCurrencyManager(string localdataMember); 
	}
	
	public enum MonoBindingCompleteContext
	{
		ControlUpdate,
		DataSourceUpdate,
	}
	
	/// <summary>
	/// Standard (sender, e) shape, with the completion data carried in
	/// MonoBindingCompleteEventArgs.
	/// </summary>
	public delegate void MonoBindingCompleteEventHandler ( object sender , Allabex.Core.MonoControls.Binding.MonoBindingCompleteEventArgs e ) ;
	
	/// <summary>
	/// Success is 0, so default(MonoBindingCompleteState) reads as Success.
	/// </summary>
	public enum MonoBindingCompleteState
	{
		Success,
		DataError,
		Exception,
	}
	
	public delegate void MonoBindingManagerDataErrorEventHandler(object sender, MonoBindingManagerDataErrorEventArgs e);
}

namespace Allabex.Core.MonoControls.ButtonInternal
{
	/// <summary>
	/// Implicit values run from None = 0 to Outset = 5.
	/// </summary>
	public enum MonoButtonBorderStyle
	{
		None,
		Dotted,
		Dashed,
		Solid,
		Inset,
		Outset,
	}
}

namespace Allabex.Core.MonoControls.Dock
{
	/// <summary>
	/// Eleven steps that are symmetric around StandardSpeed, whose value is 5. Adding an offset
	/// moves along the scale: StandardSpeed + 2 is 7, which is StandardSpeedPlus2. The lowest value
	/// is StandardSpeedMinus5 = 0 and the highest is StandardSpeedPlus5 = 10. A separate
	/// AnimationSpeed exists in the ExplorerBar namespace, so code that imports both namespaces
	/// must qualify the name.
	/// </summary>
	public enum AnimationSpeed 
	{
		StandardSpeedMinus5, 
		StandardSpeedMinus4,
		StandardSpeedMinus3,
		StandardSpeedMinus2,
		StandardSpeedMinus1,
		StandardSpeed,
		StandardSpeedPlus1,
		StandardSpeedPlus2,
		StandardSpeedPlus3,
		StandardSpeedPlus4,
		StandardSpeedPlus5,
	}
	
	
	/// <summary>
	/// These delegates share the standard (sender, e) shape and differ only in the event-argument
	/// type they pass.
	/// </summary>
	public delegate void BeforeDockChangeEventHandler ( object sender , Allabex.Core.MonoControls.Dock.BeforeDockChangeEventArgs e ) ;
	public delegate void CancelableControlPaneEventHandler(object sender, CancelableControlPaneEventArgs e);
	
	public delegate void CancelablePaneButtonEventHandler ( object sender , Allabex.Core.MonoControls.Dock.CancelablePaneButtonEventArgs e ) ;

	
	public delegate void CancelablePaneEventHandler(object sender, CancelablePaneEventArgs e);
	
	public delegate void CancelablePanesEventHandler(object sender, CancelablePanesEventArgs e);
	
	public enum CaptionButtonAlignment 
	{
		Far,
		Near
	}
	
	public enum CaptionGrabHandleStyle
	{
		Default,
		None,
		Office2003,
		NoGlyph
	}
	
	/// <summary>
	/// Default is 0, so an unset CaptionStyle field reads as Default.
	/// </summary>
	public enum CaptionStyle 
	{
		Default,
		VSNet,
		Windows,
		VC6,
		Office2003,
		VisualStudio2005,
		Office2007,
		VisualStudio2008
	}
	
	public enum ChildPaneStyle 
	{
		VerticalSplit,
		HorizontalSplit,
		TabGroup,
		SlidingGroup
	}
	
	public enum CloseButtonBehavior 
	{
		Default,
		CloseTabGroup,
		CloseActiveTab
	}
	
	public delegate void ControlPaneEventHandler(object sender, ControlPaneEventArgs e);
	
	public enum DefaultableOrientation 
	{
		Default,
		Horizontal,
		Vertical
	}
	
	public enum DockAreaLayoutStyle 
	{
		Standard,
		FillContainer
	}
	
	/// <summary>
	/// Implicit values run from NewSiblingPane = 0 to DisplayAsMdiChildren = 5.
	/// </summary>
	public enum DockChangeType 
	{
		NewSiblingPane,
		NewDockArea,
		NewGroup,
		FloatingWindowReposition,
		SiblingPaneReposition,
		DisplayAsMdiChildren
	}
	
	public enum DockContextMenuType 
	{
		Pane,
		UnpinnedTabArea
	}
	
	public enum DockManagerEventGroups 
	{
		AllEvents,
		BeforeEvents,
		AfterEvents
	}
	
	/// <summary>
	/// Values follow declaration order, MouseEnterElement = 0 through PropChanged = 33. Inserting a
	/// member in the middle renumbers every member after it, so new members should be appended to
	/// keep existing numbers.
	/// </summary>
	public enum DockManagerEventIds 
	{
		MouseEnterElement, 
		MouseLeaveElement, 
		AfterDockChange, 
		AfterPaneButtonClick, 
		AfterSplitterDrag, 
		BeforeDockChange, 
		BeforeDockChangeStart, 
		BeforeSplitterDrag, 
		DoubleClickSplitterBar, 
		InitializePane, 
		PaneActivate, 
		PaneDeactivate, 
		BeforePaneButtonClick, 
		BeforeToggleDockState, 
		AfterToggleDockState, 
		BeforeShowFlyout, 
		AfterHideFlyout, 
		BeforeNavigatorDisplayed, 
		InitializeNavigatorItem, 
		InitializeNavigatorItemDescription, 
		AfterNavigatorClosed, 
		PaneDisplayed, 
		PaneHidden,
		ClosingDragEnded,
		DockingDragEnded,
		DockingDragFloat,
		DockingDragHit,
		DockingDragMove,
		PaneCloseButtonClicked,
		PaneCloseButtonClicking,
		PaneCustomized,
		PaneRemoved,
		PaneRemoving,
		PropChanged,
	}
	
	public enum DockMenuItemType 
	{
		Hide,
		Floating,
		AutoHide,
		Activate,
		Dockable
	}
	
	/// <summary>
	/// Floating through Top (0 to 4) match DockedLocation's Floating through DockedTop numerically,
	/// so an int cast maps Left (1) to DockedLeft (1). TabbedOrMdiChildren = 5 has no
	/// DockedLocation counterpart.
	/// </summary>
	internal enum DockTarget
	{
		Floating = 0,
		Left = 1,
		Right = 2,
		Bottom = 3,
		Top = 4,
		TabbedOrMdiChildren = 5
	}
	
	/// <summary>
	/// FloatingWindow and Floating share the value 0. A switch cannot list both as cases, because
	/// that is a duplicate label, and formatting the value 0 may yield either name.
	/// </summary>
	public enum DockedLocation 
	{
		Floating, 
		DockedLeft, 
		DockedRight, 
		DockedBottom, 
		DockedTop,
		/// <summary>The same as <see cref="Floating"/>: a floating window.</summary>
		FloatingWindow = Floating
	}
	
	/// <summary>
	/// This order (Left, Top, Bottom, Right) differs from DockTarget's, so casting between the two
	/// by number mismatches sides; for example DockedSide.Top (1) would become DockTarget.Left (1).
	/// </summary>
	public enum DockedSide 
	{
		Left, 
		Top, 
		Bottom, 
		Right
	}
	
	/// <summary>
	/// Explicit values: Floating = 0, which is also the default, and Docked = 1.
	/// </summary>
	public enum DockedState 
	{
		Floating = 0,
		Docked = 1
	}
	
	/// <summary>
	/// The five Center* values (4 to 8) follow the four edge values (0 to 3). The edge order here
	/// differs from DockingIndicatorPosition, where Bottom is 0, so a numeric cast between the two
	/// types does not preserve meaning.
	/// </summary>
	internal enum DockingIndicatorPortion
	{
		Left = 0,
		Right = 1,
		Top = 2,
		Bottom = 3,
		CenterLeft = 4,
		CenterRight = 5,
		CenterTop = 6,
		CenterBottom = 7,
		CenterTabbed = 8
	}
	
	internal enum DockingIndicatorPosition 
	{
		Bottom, 
		Left, 
		Right, 
		Top, 
		Center,
	}
	
	/// <summary>
	/// Global and Central are separate bits, and None = 0 means that neither bit is set.
	/// </summary>
	[Flags()]
	internal enum DockingIndicators
	{
		None = 0x0,
		Global = 0x1,
		Central = 0x2,
		/// <summary>
		/// Global | Central = 0x1 | 0x2 = 0x3, so testing (value &amp; Global) != 0 is also true
		/// for GlobalAndCentral.
		/// </summary>
		GlobalAndCentral = Global | Central
	}
	
	public enum DragDropAction 
	{
		DragEnter,
		DragOver,
		DragLeave,
		DragDrop
	}
	
	public enum DragIndicatorStyle 
	{
		Default,
		VisualStudio2005,
		VisualStudio2008XP,
		VisualStudio2008Vista
	}
	
	public enum DragWindowStyle 
	{
		Outline,
		LayeredWindow,
		OutlineWithIndicators,
		LayeredWindowWithIndicators
	}
	
	/// <summary>
	/// Explicit values from Hidden = 0 to ForceClosing = 6, so default(FlyoutState) is Hidden.
	/// </summary>
	internal enum FlyoutState
	{
		Hidden = 0,
		Closing = 1,
		Displayed = 2,
		Opening = 3,
		OpeningMouseHover = 4,
		DisplayedPotentialHide = 5,
		ForceClosing = 6
	}
	
	public enum HotTrackPaneArea 
	{
		None, 
		Tab, 
		Caption, 
		SlidingGroup
	}
	
	public delegate void InitializePaneEventHandler(object sender, InitializePaneEventArgs e);
	
	/// <summary>
	/// Default = 0 comes before the four explicit sides, so an unset Location reads as Default.
	/// </summary>
	public enum Location 
	{
		Default = 0,
		Top = 1,
		Bottom = 2,
		Left = 3,
		Right = 4
	}
	
	public enum NavigatorItemDescriptionLocation 
	{
		Default,
		None,
		BelowLists,
		HeaderAndFooter
	}
	
	public enum NavigatorStyle 
	{
		Default,
		VisualStudio2005,
		VisualStudio2008XP,
		VisualStudio2008Vista
	}
	
	public enum PaneButton 
	{
		Minimize,
		Maximize,
		Pin,
		Close,
		Menu
	}
	
	public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);
	
	/// <summary>
	/// Internal image keys that follow declaration order, Close = 0 through Menu = 11. The public
	/// PaneButton enum numbers its members differently: Close is 3 there.
	/// </summary>
	internal enum PaneButtonImage
	{
		Close,
		Maximize,
		Restore,
		Minimize,
		Pin,
		Unpin,
		VCClose,
		VCExpandUp,
		VCExpandDown,
		VCExpandLeft,
		VCExpandRight,
		Menu
	}
	
	public delegate void PaneDisplayedEventHandler(object sender, PaneDisplayedEventArgs e);
	
	public enum PaneDoubleClickAction 
	{
		Default,
		None,
		ToggleDockedState
	}
	
	public delegate void PaneEventHandler(object sender, PaneEventArgs e);
	
	public delegate void PaneHiddenEventHandler(object sender, PaneHiddenEventArgs e);
	
	/// <summary>
	/// Implicit values from Child = 0 to Parent = 5, so default(PanePosition) is Child.
	/// </summary>
	public enum PanePosition 
	{
		Child,
		First,
		Last,
		Next,
		Previous,
		Parent,
	}
	
	public delegate void PanesEventHandler(object sender, PanesEventArgs e);
	
	public enum PinButtonBehavior 
	{
		Default,
		PinTabGroup,
		PinActiveTab
	}
	
	/// <summary>
	/// The four category bits together make 0x000F. All = 0xFFFF also sets twelve further bits, so
	/// (All &amp; flag) != 0 holds for every declared category. None = 0 sets no bits.
	/// </summary>
	[Flags()]
	public enum PropertyCategories 
	{
		General                   = 0x0001,
		Settings                  = 0x0002,
		GroupSettings             = 0x0004,
		DefaultPaneSettings       = 0x0008,
		All                       = 0xFFFF,
		None                      = 0x0000,
	}
	
	public enum UnpinnedTabHoverAction 
	{
		Flyout,
		DisplayToolTip,
		None
	}
	
	public enum ValidationSource 
	{
		HostControl,
		AllDockAreas
	}
	
	public enum WindowStyle 
	{
		Default,
		VC6,
		Windows,
		Office2003,
		VisualStudio2005,
		VSNet,
		Office2007,
		VisualStudio2008
	}
}

namespace Allabex.Core.MonoControls.Dock.Widgets
{
	
	
	/// <summary>
	/// Internal callback that takes a single DockItem and returns nothing.
	/// </summary>
	internal delegate void DockDelegate (DockItem item);
	
	internal enum DockGroupType {
		Horizontal,
		Vertical,
		Tabbed,		      
	};
	
	/// <summary>
	/// Each restriction is a single bit that can be combined, e.g. NeverFloating | CantClose =
	/// 0x09. Normal = 0 carries no bits, so HasFlag(Normal) is true for every value.
	/// </summary>
	[Flags()]
	public enum DockItemBehavior {
		Normal = 0x00,
		NeverFloating = 0x01,
		NeverVertical = 0x02,
		NeverHorizontal = 0x04,
		CantClose = 0x08,
		CantAutoHide = 0x10,
		NoGrip = 0x20,
		Sticky = 0x40,
		/// <summary>
		/// Locked is an alias with the same bit as NoGrip (0x20), so setting either one sets both,
		/// and the two cannot be told apart.
		/// </summary>
		Locked = NoGrip,
	};
	
	public enum DockItemStatus {
		Dockable,
		Floating,
		AutoHide
	};
	
	internal enum DockPosition
	{
		Left,
		Right,
		Top,
		Bottom,
		Center,
		CenterBefore
	};
	
	public enum DockTabStyle
	{
		Normal,
		Simple
	};
	
	internal enum DrawSeparatorOperation {
		Draw,
		Invalidate,
		Allocate,
		CollectAreas
	};
	/// <summary>
	/// Implementers build and return a Gtk widget for the orientation they are given.
	/// </summary>
	public interface IDockItemLabelProvider {
		Gtk.Widget CreateLabel (Gtk.Orientation orientation);
	}
	
	
	//
	// This is the part of the [StructLayout (LayoutKind = LayoutKind.Explicit)] Gdk.Event.
	// The other parts are not needed for our implementation purposes.
	//
	internal struct NativeEventScrollStruct {
		/// <summary>
		/// A struct defaults to sequential layout, so these fields sit in declaration order with
		/// platform alignment. Reading native event memory through this struct depends on that
		/// order and on the field types. Adding, removing or reordering a field shifts the offset
		/// of every field after it.
		/// </summary>
		public Gdk.EventType Type;
		public IntPtr Window;
		public sbyte SendEvent;
		public uint Time;
		public double X, Y;
		public uint State;
		public Gdk.ScrollDirection Direction;
		public IntPtr Device;
		public double XRoot, YRoot;
	}

}

namespace Allabex.Core.MonoControls.ExplorerBar
{
	/// <summary>
	/// This is a separate type from Dock.AnimationSpeed, with three levels, Slow = 0 to Fast = 2.
	/// </summary>
	public enum AnimationSpeed 
	{
		Slow,
		Medium,
		Fast
	}

	public enum AutoScrollStyle 
	{
		None,
		BringActiveControlIntoView
	}

	public enum ClickArea 
	{
		GroupHeader,
		GroupItemArea,
		Item,
		Other
	}

	public enum ContextMenuItemType 
	{
		UnknownOrUserDefined, 
		AddGroup, 
		RemoveGroup, 
		RenameGroup, 
		AddItem, 
		RemoveItem, 
		RenameItem, 
		SmallImages, 
		SmallImagesWithText, 
		LargeImages, 
		LargeImagesWithText, 
		LargeImagesWithTextBelow, 
		ShowMoreButtons, 
		ShowFewerButtons, 
		NavigationPaneOptions, 
		AddOrRemoveButtons,
		OpenInNewWindow
	}

	internal enum DesignerDialogTab
	{
		Default,
		ControlStyle,
		GroupsAndItems,
		SpacingAndMargins,
		LoadSaveLayout,
		ImportListbar
	}

	public enum GroupDropPosition 
	{
		Before,
		After
	}

	/// <summary>
	/// Phases number upward in declaration order (Edit = 0 to Final = 6), so a numeric comparison
	/// follows this order, with Final the largest.
	/// </summary>
	internal enum GroupHeaderAppearanceResolutionPhase 
	{
		Edit,
		HotTrack,
		Active,
		Selected,
		Header,
		Control,
		Final
	}

	internal enum GroupHeaderState 
	{
		HotTracking,
		Active,
		Selected
	}

	/// <summary>
	/// Same pattern as the header phases, with HotTrack = 0 up to Final = 6.
	/// </summary>
	internal enum GroupItemAreaAppearanceResolutionPhase 
	{
		HotTrack,
		Active,
		Selected,
		ItemArea,
		Group,
		Control,
		Final
	}

	public enum GroupStyle 
	{
		Default,
		SmallImages,
		SmallImagesWithText,
		LargeImages,
		LargeImagesWithText,
		LargeImagesWithTextBelow,
		ControlContainer
	}

	/// <summary>
	/// Has one more phase than the group enums, so Final here is 7 rather than 6.
	/// </summary>
	internal enum ItemAppearanceResolutionPhase 
	{
		Edit,
		HotTrack,
		Active,
		Checked,
		Item,
		Group,
		Control,
		Final
	}

	/// <summary>
	/// Copy = 0 and Move = 1, while ItemDragOperation has Move = 1 and Copy = 2. A plain cast maps
	/// ItemDragAction.Copy to ItemDragOperation.NotDragging, so conversions between the two must go
	/// by name.
	/// </summary>
	public enum ItemDragAction 
	{
		Copy,
		Move
	}
	
	/// <summary>
	/// NotDragging = 0, so a field that has never been set reads as not dragging.
	/// </summary>
	internal enum ItemDragOperation 
	{
		NotDragging,
		Move,
		Copy
	}

	public enum ItemDragStyle 
	{
		Default,
		None,
		WithinGroupOnly,
		WithinAndAcrossGroups
	}
	
	/// <summary>
	/// Default is 0, so an unset hot-track style reads as Default rather than NoHighlight (4).
	/// </summary>
	public enum ItemHotTrackStyle 
	{
		Default,
		HighlightImage,
		HighlightText,
		HighlightEntireItem,
		NoHighlight
	}
}
