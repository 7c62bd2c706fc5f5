using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The named appearance (ResourceName) of a style library (LibraryName) that an appearance
	/// takes its values from. The values come from the library the application loaded; while
	/// no library with that resource is loaded, the resource sets no property, so every value
	/// falls back to the appearance's own.
	/// </summary>
	internal class MonoStyleResource : IDisposable
	{
		private MonoAppearanceData data;
		private MonoAppearancePropFlags setProperties;

		public string LibraryName { get; set; }

		public string ResourceName { get; set; }

		/// <summary>
		/// Gives the resource the values of a loaded library resource.
		/// </summary>
		internal void Load(MonoAppearanceData resourceData, MonoAppearancePropFlags properties)
		{
			this.data = resourceData;
			this.setProperties = properties;
		}

		/// <summary>
		/// The value of the property in the resource when it sets it, else the default given.
		/// </summary>
		public object GetPropertyValue(MonoAppearancePropFlags property, object defaultValue)
		{
			if (!this.HavePropertiesBeenSet(property))
				return defaultValue;

			MonoAppearanceData resolved = new MonoAppearanceData();
			MonoAppearancePropFlags requested = property;
			MonoAppearanceData.MergeAppearance(ref resolved, this.data, ref requested);

			System.Reflection.PropertyInfo info = typeof(MonoAppearanceData).GetProperty(property.ToString());
			return info != null ? info.GetValue(resolved, null) : defaultValue;
		}

		/// <summary>
		/// True when the resource sets any of the properties.
		/// </summary>
		public bool HavePropertiesBeenSet(MonoAppearancePropFlags properties)
		{
			return (this.setProperties & properties) != 0;
		}

		/// <summary>
		/// Lets the resource's values override those still requested.
		/// </summary>
		public void MergeAppearance(ref MonoAppearanceData target, ref MonoAppearancePropFlags requestedProps)
		{
			if (this.setProperties == 0)
				return;

			MonoAppearanceData.MergeAppearance(ref target, this.data, ref requestedProps);
		}

		/// <summary>
		/// The font of the resource, built on the base font.
		/// </summary>
		public Font CreateFont(Font baseFont, float scalingFactor, MonoAppearanceBase appearance)
		{
			return this.data.CreateFont(baseFont, scalingFactor);
		}

		public MonoStyleResource Clone()
		{
			MonoStyleResource clone = new MonoStyleResource();
			clone.LibraryName = this.LibraryName;
			clone.ResourceName = this.ResourceName;
			clone.data = this.data;
			clone.setProperties = this.setProperties;
			return clone;
		}

		public void Dispose()
		{
			this.setProperties = 0;
		}
	}
}
