/*
 * Orders application version strings by parsing both as System.Version; any parse failure,
 * including null or malformed input, is rethrown wrapped with an application-version message.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
   public class BaseAppVersionComparer : IComparer<string>
	{
		public BaseAppVersionComparer()
		{
		}

		public virtual int Compare(string ver1, string ver2)
		{
			try
			{
				Version v1 = new Version(ver1);
				Version v2 = new Version(ver2);

				return v1.CompareTo(v2);
			}
			catch (Exception ex)
			{
				throw new Exception("Ошибка при сравнении версий приложения.", ex);
			}
		}
	}
}
