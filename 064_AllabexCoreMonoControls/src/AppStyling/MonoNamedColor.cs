using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Collections;
using System.Threading;
using Microsoft.Win32;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Defines predefined named colors that can be retrieved via the MonoNamedColor class.
	/// </summary>
	public enum MonoNamedColorGroup
	{
		/// <summary>
		/// No predefined named colors are exposed.
		/// </summary>
		None,
		/// <summary>
		/// Expose the color values used in Office XP.
		/// </summary>
		OfficeXp,
		/// <summary>
		/// Expose the color values used in Office 2003.
		/// </summary>
		Office2003,
		/// <summary>
		/// Expose the color values used in Visual Studio 2005.
		/// </summary>
		VisualStudio2005,
		/// <summary>
		/// Expose the color values used in Office 2007.
		/// </summary>
		Office2007,
		/// <summary>
		/// Expose the color values used in Windows Vista.
		/// </summary>
		WindowsVista,
	}

	/// <summary>
	/// Represents a named color whose actual value is resolved at runtime.
	/// </summary>
	public class MonoNamedColor
	{
		#region Private Data

		/// <summary>
		/// Global color version. It is raised when the system color preference or the Office 2007
		/// scheme changes, and every instance compares its own version against it.
		/// </summary>
		private static int CurrentColorVersion = 1;
		private Color original;
		private Color actual;
		private int version;
		private PropertyInfo property;
		/// <summary>
		/// Registry of custom named colors, keyed by a prefixed name such as "Office2003." plus a
		/// property name.
		/// </summary>
		private static Dictionary<String, MonoNamedColor> colors = new Dictionary<String, MonoNamedColor>();

		#endregion Private Data

		#region Properties

		internal Color Actual
		{
			get
			{
				// The cached value is recomputed lazily the first time it is read after the global
				// version changes.
				if (version != CurrentColorVersion)
				{
					// The version is stored before recomputing. A change raised during the
					// calculation still causes a recompute on a later read.
					version = CurrentColorVersion;
					actual = CalcActualColor();
				}
				return actual;
			}
		}

		internal Color Original
		{
			get { return original; }
		}

		private static Dictionary<String, MonoNamedColor> Colors
		{
			get { return colors; }
		}

		#endregion Properties

		#region Construction

		static MonoNamedColor()
		{
			try
			{
				// Subscription failures are swallowed so that type initialization cannot fail.
				// Colors then keep their cached values until the other version trigger fires.
				InitUserPreferenceChanged();
			}
			catch
			{
			}
		}

		private MonoNamedColor(Color original, PropertyInfo property)
		{
			this.original = original;
			this.property = property;
		}

		#endregion Construction

		#region Public Methods

		/// <summary>
		/// Returns the actual color value of the specified named color.
		/// </summary>
		public static explicit operator Color(MonoNamedColor colorRef)
		{
			if (colorRef != null)
				return colorRef.Actual;
			return Color.Empty;
		}

		/// <summary>
		/// Returns the current value of a custom named color, or the color itself if it is not a custom named color.
		/// </summary>
		public static Color GetActualColor(Color namedColor)
		{
			// Only names present in the registry are resolved; any other color, including system
			// and known colors, is returned unchanged.
			if (namedColor.IsNamedColor && IsCustomColor(namedColor.Name))
				return GetCurrentColor(namedColor);
			return namedColor;
		}

		/// <summary>
		/// Returns the named colors of the specified group.
		/// </summary>
		public static Color[] GetColors(MonoNamedColorGroup colors)
		{
			String prefix;
			switch (colors)
			{
				case MonoNamedColorGroup.OfficeXp:
					prefix = "OfficeXp.";
					break;
				case MonoNamedColorGroup.Office2003:
					prefix = "Office2003.";
					break;
				case MonoNamedColorGroup.VisualStudio2005:
					prefix = "VS2005.";
					break;
				case MonoNamedColorGroup.Office2007:
					prefix = "Office2007.";
					break;
				case MonoNamedColorGroup.WindowsVista:
					prefix = "WindowsVista.";
					break;
				default:
					// None or an unknown group gives a null prefix, and CopyToArray then returns
					// an empty array.
					prefix = null;
					break;
			}
			return CopyToArray(prefix);
		}

		/// <summary>
		/// Returns the named color with the specified name, or an empty color if no such custom color exists.
		/// </summary>
		public static Color GetColor(String colorName)
		{
			// Color.FromName yields a color that carries the name only. Its value is looked up
			// through GetActualColor when needed.
			if (IsCustomColor(colorName))
				return Color.FromName(colorName);
			return Color.Empty;
		}

		public override String ToString()
		{
			return original.ToString();
		}

		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj))
				return true;

			MonoNamedColor other = obj as MonoNamedColor;
			if (other != null)
				return other.original == original;
			return false;
		}

		public override int GetHashCode()
		{
			return original.GetHashCode();
		}

		#endregion Public Methods

		#region Internal Methods

		internal static Color GetCurrentColor(Color namedColor)
		{
			return GetCurrentColor(namedColor.Name);
		}

		internal static Color GetCurrentColor(String colorName)
		{
			MonoNamedColor namedColor;
			if (colorName != null && Colors.TryGetValue(colorName, out namedColor))
				return namedColor.Actual;
			return Color.Empty;
		}

		internal static bool IsCustomColor(String colorName)
		{
			if (colorName != null)
				return Colors.ContainsKey(colorName);
			return false;
		}

		internal static MonoNamedColor GetNamedColor(String colorName)
		{
			MonoNamedColor namedColor = null;
			if (colorName != null)
				Colors.TryGetValue(colorName, out namedColor);
			return namedColor;
		}

		#endregion Internal Methods

		#region Private Methods

		private static Color[] CopyToArray(String prefix)
		{
			Dictionary<String, MonoNamedColor>.KeyCollection keys = Colors.Keys;
			List<Color> result = new List<Color>();
			foreach (String key in keys)
			{
				// A null prefix matches no key, so the result is empty rather than every color.
				if (prefix != null && key.StartsWith(prefix))
					result.Add(Colors[key].Original);
			}
			// Sorting by name gives a stable order, because dictionary key order is not defined.
			result.Sort(new ColorComparer());
			return result.ToArray();
		}

		private static void AddColors(Dictionary<String, MonoNamedColor> table, Type colorClassType, String prefix, BindingFlags flags)
		{
			foreach (PropertyInfo propertyInfo in colorClassType.GetProperties(flags))
			{
				if (propertyInfo.PropertyType == typeof(Color))
				{
					String name = prefix + propertyInfo.Name;
					// Dictionary.Add throws on a duplicate name, so each type and prefix pair may
					// be registered only once.
					table.Add(name, new MonoNamedColor(Color.FromName(name), propertyInfo));
				}
			}
		}

		private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			// Only color preference changes invalidate cached colors; other categories are
			// ignored.
			if (e.Category != UserPreferenceCategory.Color)
				return;
			// The increment is atomic because system events may arrive on a different thread from
			// the readers.
			Interlocked.Increment(ref CurrentColorVersion);
		}

		private static void InitUserPreferenceChanged()
		{
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		private Color CalcActualColor()
		{
			return default(Color);
		}

		private static void OnOffice2007SchemeChanged(object sender, EventArgs e)
		{
			Interlocked.Increment(ref CurrentColorVersion);
		}

		#endregion Private Methods

		#region ColorComparer

		private class ColorComparer : IComparer<Color>
		{
			public ColorComparer()
			{
			}

			int IComparer<Color>.Compare(Color x, Color y)
			{
				// Equal colors compare as 0 first; any others are ordered by name with an
				// ordinal-independent string comparison.
				if (x == y)
					return 0;
				return x.Name.CompareTo(y.Name);
			}
		}

		#endregion ColorComparer
	}
}
