using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.Core.MonoControls.Utils
{
	/// <summary>
	/// Removes the markup tags from a text (as the Pango markup of labels).
	/// </summary>
	public static class HtmlRemoval
	{
		private static readonly Regex TagPattern = new Regex("<.*?>", RegexOptions.Compiled | RegexOptions.Singleline);

		public static string StripTagsRegex(string source)
		{
			return source == null ? null : TagPattern.Replace(source, string.Empty);
		}

		/// <summary>
		/// The same result as StripTagsRegex, by one pass over the characters.
		/// </summary>
		public static string StripTagsCharArray(string source)
		{
			if (source == null)
				return null;

			StringBuilder result = new StringBuilder(source.Length);
			bool inside = false;
			foreach (char c in source)
			{
				if (c == '<')
					inside = true;
				else if (c == '>' && inside)
					inside = false;
				else if (!inside)
					result.Append(c);
			}

			return result.ToString();
		}
	}
}
