using System;

namespace Allabex.Core.MonoControls
{
	internal static class MonoClientUtils
	{
		/// <summary>
		/// True when the value lies between minValue and maxValue (inclusive).
		/// </summary>
		public static bool IsEnumValid(Enum enumValue, int value, int minValue, int maxValue)
		{
			return value >= minValue && value <= maxValue;
		}
	}
}
