/*
 * Stores and reads the layout settings shared by arranged elements in each element's property
 * store, one key per setting. Getters fall back to a default when nothing is stored: GrowOnly for
 * the auto-size mode, DefaultMargin for the margin, and a default the caller passes for padding
 * and sizes. The two size setters keep minimum and maximum consistent with each other. Padding is
 * stored with negative sides set to 0.
 */
using System.Drawing;
using Allabex.Core.MonoControls.Binding;

namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// The layout properties every arranged element has, kept in its property store so that an
	/// element that never sets them stores nothing.
	/// </summary>
	internal static class MonoCommonProperties
	{
		/// <summary>
		/// One key per setting, created once when the class is initialized and used with every
		/// element's store.
		/// </summary>
		private static readonly int PropAutoSize = MonoPropertyStore.CreateKey();
		private static readonly int PropAutoSizeMode = MonoPropertyStore.CreateKey();
		private static readonly int PropFlowBreak = MonoPropertyStore.CreateKey();
		private static readonly int PropPadding = MonoPropertyStore.CreateKey();
		private static readonly int PropMargin = MonoPropertyStore.CreateKey();
		private static readonly int PropMaximumSize = MonoPropertyStore.CreateKey();
		private static readonly int PropMinimumSize = MonoPropertyStore.CreateKey();

		/// <summary>
		/// GetMargin returns this when the element has stored no margin. SetMinimumSize treats a
		/// maximum equal to Size.Empty as no maximum.
		/// </summary>
		internal static readonly MonoPadding DefaultMargin = new MonoPadding(3);
		internal static readonly Size DefaultMaximumSize = Size.Empty;
		internal static readonly Size DefaultMinimumSize = Size.Empty;

		internal static bool GetAutoSize(IMonoArrangedElement element)
		{
			// Flags are stored as the integers 1 and 0, and any nonzero value reads as true.
			return element.Properties.GetInteger(PropAutoSize) != 0;
		}

		internal static void SetAutoSize(IMonoArrangedElement element, bool value)
		{
			element.Properties.SetInteger(PropAutoSize, value ? 1 : 0);
		}

		internal static MonoAutoSizeMode GetAutoSizeMode(IMonoArrangedElement element)
		{
			bool found;
			// found tells a stored 0 apart from no value, so an element that never set a mode gets
			// GrowOnly.
			int value = element.Properties.GetInteger(PropAutoSizeMode, out found);
			return found ? (MonoAutoSizeMode)value : MonoAutoSizeMode.GrowOnly;
		}

		internal static void SetAutoSizeMode(IMonoArrangedElement element, MonoAutoSizeMode mode)
		{
			element.Properties.SetInteger(PropAutoSizeMode, (int)mode);
		}

		internal static bool GetFlowBreak(IMonoArrangedElement element)
		{
			return element.Properties.GetInteger(PropFlowBreak) != 0;
		}

		internal static void SetFlowBreak(IMonoArrangedElement element, bool value)
		{
			element.Properties.SetInteger(PropFlowBreak, value ? 1 : 0);
		}

		internal static MonoPadding GetPadding(IMonoArrangedElement element, MonoPadding defaultPadding)
		{
			object value = element.Properties.GetObject(PropPadding);
			// A null object means nothing is stored, so the caller's default is returned;
			// different callers can therefore supply different default padding.
			return value != null ? (MonoPadding)value : defaultPadding;
		}

		internal static void SetPadding(IMonoArrangedElement element, MonoPadding value)
		{
			// Clamping before storing means padding set here never comes back from GetPadding with
			// a negative side.
			element.Properties.SetObject(PropPadding, MonoLayoutUtils.ClampNegativePaddingToZero(value));
		}

		internal static MonoPadding GetMargin(IMonoArrangedElement element)
		{
			object value = element.Properties.GetObject(PropMargin);
			return value != null ? (MonoPadding)value : DefaultMargin;
		}

		internal static void SetMargin(IMonoArrangedElement element, MonoPadding value)
		{
			// Unlike padding, the margin is stored exactly as given.
			element.Properties.SetObject(PropMargin, value);
		}

		internal static Size GetMaximumSize(IMonoArrangedElement element, Size defaultMaximumSize)
		{
			object value = element.Properties.GetObject(PropMaximumSize);
			return value != null ? (Size)value : defaultMaximumSize;
		}

		/// <summary>
		/// Stores the maximum size; a minimum size larger than it is cut down to it.
		/// </summary>
		internal static void SetMaximumSize(IMonoArrangedElement element, Size value)
		{
			element.Properties.SetObject(PropMaximumSize, value);

			// Example: minimum 200x50 and new maximum 150x0. The width 150 is above 0 and 200 >
			// 150, so the minimum becomes 150x50. The height 0 sets no limit, so 50 stays.
			Size minimum = GetMinimumSize(element, DefaultMinimumSize);
			if ((value.Width > 0 && minimum.Width > value.Width) || (value.Height > 0 && minimum.Height > value.Height))
			{
				element.Properties.SetObject(PropMinimumSize, new Size(
					value.Width > 0 ? System.Math.Min(minimum.Width, value.Width) : minimum.Width,
					value.Height > 0 ? System.Math.Min(minimum.Height, value.Height) : minimum.Height));
			}
		}

		internal static void ClearMaximumSize(IMonoArrangedElement element)
		{
			// Removing the value, rather than storing an empty size, lets GetMaximumSize fall back
			// to the caller's default.
			element.Properties.RemoveObject(PropMaximumSize);
		}

		internal static Size GetMinimumSize(IMonoArrangedElement element, Size defaultMinimumSize)
		{
			object value = element.Properties.GetObject(PropMinimumSize);
			return value != null ? (Size)value : defaultMinimumSize;
		}

		/// <summary>
		/// Stores the minimum size; a maximum size smaller than it grows to it.
		/// </summary>
		internal static void SetMinimumSize(IMonoArrangedElement element, Size value)
		{
			element.Properties.SetObject(PropMinimumSize, value);

			// Example: maximum 100x100 and new minimum 120x80. Since 100 < 120, the maximum grows
			// to 120x100, taking the larger value on each side.
			Size maximum = GetMaximumSize(element, DefaultMaximumSize);
			if (maximum != Size.Empty && (maximum.Width < value.Width || maximum.Height < value.Height))
			{
				element.Properties.SetObject(PropMaximumSize, new Size(
					System.Math.Max(maximum.Width, value.Width),
					System.Math.Max(maximum.Height, value.Height)));
			}
		}
	}
}
