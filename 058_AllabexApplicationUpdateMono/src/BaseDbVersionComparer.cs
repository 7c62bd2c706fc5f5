/*
 * Orders database version strings as System.Version, so "1.10" sorts after "1.9"; a string that
 * fails to parse is rethrown wrapped with a database-version message.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
	public class BaseDbVersionComparer : IComparer<string>
	{
		public BaseDbVersionComparer()
		{ }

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
				throw new Exception("Ошибка при сравнении версий БД приложения.", ex);
			}
		}
	}
}
