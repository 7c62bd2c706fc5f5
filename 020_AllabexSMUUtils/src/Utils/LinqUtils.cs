/*
 * Adds two extension helpers over sequences: a single-pass string join and an eager ForEach, both
 * rejecting null arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Allabex.SMU.Utils.Utils
{
	public static class LinqUtils
	{
		/// <summary>
		/// Null or empty items add no text but still get their separator, so {"a", null, "b"} with
		/// "," gives "a,,b"; an empty sequence gives an empty string.
		/// </summary>
		public static string Join(this IEnumerable<string> values, string separator)
		{
			if (values == null) throw new ArgumentNullException(nameof(values));
			var writeSeparator = !string.IsNullOrEmpty(separator);
			using (var enumerator = values.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					return string.Empty;
				var sb = new StringBuilder();
				if (enumerator.Current != null)
					sb.Append(enumerator.Current);
				while (enumerator.MoveNext())
				{
					if (writeSeparator)
						sb.Append(separator);
					if (!string.IsNullOrEmpty(enumerator.Current))
						sb.Append(enumerator.Current);
				}
				return sb.ToString();
			}
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (action == null) throw new ArgumentNullException(nameof(action));
			foreach (var item in source)
				action(item);
		}
	}
}
