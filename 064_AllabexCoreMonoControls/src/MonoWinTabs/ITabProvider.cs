/*
 * Declares what a tab manager reads from the control that owns the tabs: layout limits, spacing
 * and sizes, scroll and close button settings, styles and orientation, the tab list and each tab's
 * state. Every property is get-only, so through this interface the manager reads settings and
 * never changes them.
 */
using System;
using System.Collections;
using System.Drawing;
using Allabex.Core.MonoControls.Mdi;
using System.Drawing.Text;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
	/// <summary>
	/// What a MonoTabManager asks of the control whose tabs it lays out and draws: the tabs and
	/// the tab settings of the control, its appearances and its control.
	/// </summary>
	public interface ITabProvider
	{
		bool AllowTabMoving { get; }
		bool AutoSelect { get; }
		int AutoSelectDelay { get; }
		HotkeyPrefix HotkeyPrefix { get; }
		bool HotTrack { get; }
		MonoImageList ImageList { get; }
		Size ImageSize { get; }
		Color ImageTransparentColor { get; }
		MonoDefaultableInteger InterRowSpacing { get; }
		MonoDefaultableInteger InterTabSpacing { get; }
		Size MaxAvailableTabAreaSize { get; }
		int MaxTabWidth { get; }
		int MinTabWidth { get; }
		int MaxVisibleTabRows { get; }
		MultiRowSelectionStyle MultiRowSelectionStyle { get; }
		MonoScaleImage ScaleImages { get; }
		ScrollArrowStyle ScrollArrowStyle { get; }
		MonoTabScrollButtons ScrollButtons { get; }
		MonoUIElementButtonStyle ScrollButtonStyle { get; }
		bool ShowButtonSeparators { get; }
		int ScrollTrackExtent { get; }
		bool ShowCloseButton { get; }
		bool ShowFocus { get; }
		bool ShowToolTips { get; }
		MonoTabStyle Style { get; }
		MonoUIElementButtonStyle TabButtonStyle { get; }
		MonoTabLayoutStyle TabLayoutStyle { get; }
		MonoTabOrientation TabOrientation { get; }
		Size TabPadding { get; }
		/// <summary>
		/// A non-generic IList, so this interface does not fix the type of the items.
		/// </summary>
		IList Tabs { get; }
		Size TabSize { get; }
		int TabsPerRow { get; }
		MonoTextOrientation TextOrientation { get; }
		int VisibleTabsCount { get; }
		Font CreateMetricsFont();
		/// <summary>
		/// Each Resolve method takes the appearance data and the requested property flags by
		/// reference, so the provider writes its values into the caller's data and can change which
		/// properties are still asked for.
		/// </summary>
		void ResolveClientAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
		void ResolveDefaultAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
		void ResolveScrollButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
		void ResolveScrollTrackAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
		MonoControl GetMarshallingControl();
		object GetTabParentAccessibleObject();
		MonoScrollButtonTypes ScrollButtonTypes { get; }
		/// <summary>
		/// The state of a tab comes from the provider, which is passed the tab item.
		/// </summary>
		MonoTabState GetTabItemState(IMonoTabItem tab);
	}
}
