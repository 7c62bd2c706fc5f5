using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The data of drags under way, kept by the hash code of the widget the drag started from, so
	/// that the drop target can read it.
	/// </summary>
	internal static class MonoBufferData
	{
		private static readonly Dictionary<int, DataObject> buffer = new Dictionary<int, DataObject>();
		private static readonly object sync = new object();

		public static void Put(int hashCode, DataObject data)
		{
			lock (sync)
				buffer[hashCode] = data;
		}

		public static DataObject GetByHashCode(int hashCode)
		{
			DataObject data;
			lock (sync)
				return buffer.TryGetValue(hashCode, out data) ? data : null;
		}

		public static void RemoveByHashCode(int hashCode)
		{
			lock (sync)
				buffer.Remove(hashCode);
		}
	}
}
