using System;
using System.Linq;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Provides for simple caching of the 
	/// </summary>
	public class StylePropertyCache
	{
		#region Member Variables

		/// <summary>
		/// This is fixed at construction. Valid property indexes run from 0 to count minus 1, and
		/// any other index throws IndexOutOfRangeException from the arrays.
		/// </summary>
		private int propertiesCacheCount;
		private Object[] cachedPropertyValues;
		/// <summary>
		/// The flags are kept apart from the values so that a cached null can be told from a
		/// property that was never cached.
		/// </summary>
		private Boolean[] cachedPropertyValuesFlags;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes an instance of the <see cref="StylePropertyCache"/> class.
		/// </summary>
		/// <param name="propertiesCacheCount">The number of properties this cache should manage.</param>
		public StylePropertyCache(Int32 propertiesCacheCount)
		{
			this.propertiesCacheCount = propertiesCacheCount;
			// A count of zero gives a cache that holds nothing. A negative count makes the array
			// allocation throw.
			this.cachedPropertyValuesFlags = new Boolean[this.propertiesCacheCount];
			this.cachedPropertyValues = new Object[this.propertiesCacheCount];
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the number of properties cached by this cache.
		/// </summary>
		public Int32 PropertiesCacheCount
        {
            get { return this.propertiesCacheCount; }
        }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Attempts to get the value of the specific property index from this class's cache object.
		/// </summary>		
		/// <param name="propertyIndex">The index of the property for which the value needs to be found.</param>
		/// <param name="value">The found value. If this method returns false, the value out parameter should be ignored.</param>
		/// <returns>True if the cache contains the property value supplied by the 
		/// <paramref name="propertyIndex"/>. False if this value needs to be looked up
		/// by a client and stored in this cache.</returns>
		/// <remarks>
		/// <para class="note"><b>Note: </b>Classes using a <see cref="StylePropertyCache"/> 
		/// need to be aware of default vs non-default values. If the retrieved value is 
		/// not the default value for the property, passing it to another object set the 
		/// setting the property of the same type may result in the value being marked as
		/// non-default. Use the <see cref="IsValueDefault"/> method to check whether a 
		/// particular value for a property should be treated differently than the default
		/// value.</para>
		/// </remarks>
		public Boolean GetCachedProperty(int propertyIndex, out object value)
		{
			// A null check is needed here because base classes of
			// styleroleinstancestates may try to retrieve a cached property before
			// they've had a chance to initialize the cache so we need to
			// treat it the same as if we didn't have a cache.
			if (null != this.cachedPropertyValuesFlags &&
				this.cachedPropertyValuesFlags[propertyIndex])
			{
				// This can return true with a null value when null was cached.
				value = this.cachedPropertyValues[propertyIndex];
				return true;
			}

			value = null;
			return false;
		}

		/// <summary>
		/// Returns whether the specified object value of a cached property is a default value. Null is always considered a default value.
		/// </summary>
		/// <param name="defaultValues">The current default values. If the object contained within <paramref name="value"/> is one of these, it is considered a default value.</param>
		/// <param name="value">The value to check.</param>
		/// <returns>Whether the object represents a default value.</returns>
		/// <remarks>
		/// <para class="note"><b>Note: </b>Passing a null value will return true.</para>
		/// </remarks>
		internal static bool IsValueDefault(Object[] defaultValues, Object value)
		{
			// Contains uses the default equality comparer, so boxed values compare by value. For
			// example, with defaults {0, "x"}, a boxed 0 counts as default.
			return value == null || (null != defaultValues && defaultValues.Contains(value));
		}

		/// <summary>
		/// Clears out all the cached property values for this cache.
		/// </summary>
		public virtual void ClearCachedPropertyValues()
		{
			// Unlike GetCachedProperty, this assumes the arrays exist. Both loops keep the size
			// and release references so that cached objects can be collected.
			for (int i = 0; i < this.cachedPropertyValuesFlags.Length; i++)
				this.cachedPropertyValuesFlags[i] = false;

			for (int index = 0; index < this.cachedPropertyValues.Length; index++)
			{
				this.cachedPropertyValues[index] = null;
			}
		}

		/// <summary>
		/// Caches the property value of a specific property index for this content state.
		/// </summary>
		/// <param name="propertyIndex"></param>
		/// <param name="propertyValue"></param>
		public void CachePropertyValue(Int32 propertyIndex, Object propertyValue)
		{
			// This overwrites any earlier value for the index, and caching null still counts as a
			// hit.
			this.cachedPropertyValuesFlags[propertyIndex] = true;
			this.cachedPropertyValues[propertyIndex] = propertyValue;
		}

		#endregion //Methods

}
}
