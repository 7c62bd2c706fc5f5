using System;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	/// <summary>
	/// Status bar handler signatures; KeyStateChangedEventHandler is internal and cannot be used
	/// outside this assembly.
	/// </summary>
	public delegate void CancelablePanelEventHandler(object sender, CancelablePanelEventArgs e);
	public delegate void PanelEventHandler(object sender, PanelEventArgs e);
	internal delegate void KeyStateChangedEventHandler(object sender, KeyStateChangedEventArgs e);
	public delegate void PanelClickEventHandler(object sender, PanelClickEventArgs e);

	public enum MonoPanelSizingMode
	{
		Fixed,
		Automatic,
		Adjustable,
		Spring,
		AutoSize,
		AutoFill,
		/// <summary>The name the status bar's callers use for Fixed.</summary>
		FixedSize = Fixed,
		/// <summary>The name the form's callers use for AutoSize (the panel takes its content's size).</summary>
		Content = AutoSize,
		/// <summary>The name the dictionary's callers use for Spring (the panel grows into the free width).</summary>
		Grow = Spring,
		/// <summary>The name the document tasks use for Spring (the status panel grows into the free width).</summary>
		SpringOver = Spring
	}
	public enum MonoPanelStyle
	{
		AutoStatusText,
		Button,
		CharacterPosition,
		CursorPosition,
		ControlContainer,
		Date,
		KeyState,
		Marquee,
		MDIList,
		Progress,
		StateButton,
		Text,
		Time,
		StaticText,
		Label,
		Control,
		/// <summary>The default style of a panel: text (the same as <see cref="Text"/>).</summary>
		Default = Text,
		/// <summary>A panel showing a picture control (the same as <see cref="ControlContainer"/>).</summary>
		Picture = ControlContainer
	}
	public enum MonoResizeStyle
	{
		None,
		Immediate,
		Deferred
	}
	/// <summary>
	/// Event and property ids take implicit values from zero, so their order is their numeric
	/// identity; append rather than insert.
	/// </summary>
	public enum MonoStatusBarEventIds
	{
		MouseEnterElement,
		MouseLeaveElement,
		BeforeAutoSizePanel,
		AfterAutoSizePanel,
		BeforeDisplayCharacterPositionDialog,
		AfterDisplayCharacterPositionDialog,
		PanelDoubleClick,
		ButtonClick,
		AfterDragResize,
		BeforeDragResize,
		BeforeDragSizeGrip,
		PanelClick
	}
	public enum MonoStatusBarPropertyIds
	{
		Appearance,
		BorderStyle,
		BorderStylePanel,
		Text,
		PanelAppearance,
		ResizeStyle,
		PanelsVisible,
		SizeGripVisible,
		ButtonStyle,
		Panels,
		Panel,
		Width,
		MinWidth,
		ToolTipText,
		Style,
		Control,
		Enabled,
		Visible,
		SizingMode,
		ImageList,
		DateTimeFormat,
		ScaleImages,
		MarqueeStyle,
		Direction,
		ScrollAmount,
		Delay,
		InterPanelSpacing,
		ScaledImageSize,
		ProgressBarInfo,
		CursorPositionFormat,
		CharacterPositionFormat,
		Left,
		Right,
		Top,
		Bottom,
		Padding,
		Key,
		OnText,
		OffText,
		DisplayStyle,
		KeyStateInfo,
		ShowToolTips,
		Index,
		Checked,
		KeyStateToggled,
		Appearances,
		ImageTransparentColor,
		UseMnemonic,
		WrapText,
		FormatInfo,
		MarqueeInfo,
		ViewStyle
	}
}
