/*
 * Puts text on the clipboard behind MonoClipboardActions.ClipBoard, and keeps other data in a
 * process-wide dictionary keyed by format name, guarded by a lock.
 */
using System.Collections.Generic;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Буфер обмена: текст - через системный буфер GTK ("CLIPBOARD"), данные приложения по имени
	/// формата - внутри процесса.
	/// </summary>
	public static class Clipboard
	{
		private static readonly Dictionary<string, object> s_data = new Dictionary<string, object>();

		public static void Clear()
		{
			lock (s_data)
				s_data.Clear();
			// Clear empties both stores.
			MonoClipboardActions.ClipBoard.Clear();
		}

		public static void SetText(string text)
		{
			MonoClipboardActions.ClipBoard.Text = text;
		}

		public static void SetData(string format, object data)
		{
			// Setting an existing format replaces its data.
			lock (s_data)
				s_data[format] = data;
		}

		public static object GetData(string format)
		{
			lock (s_data)
			{
				object data;
				// An unknown format gives null, the same as stored null; ContainsData tells the
				// two apart.
				return s_data.TryGetValue(format, out data) ? data : null;
			}
		}

		public static bool ContainsData(string format)
		{
			lock (s_data)
				return s_data.ContainsKey(format);
		}
	}
}
