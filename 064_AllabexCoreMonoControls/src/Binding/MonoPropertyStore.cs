using System.Collections.Generic;
using System.Threading;

namespace Allabex.Core.MonoControls.Binding
{
	/// <summary>
	/// Sparse storage of the rarely set properties of a control: values are kept by keys made
	/// once per property with CreateKey.
	/// </summary>
	public class MonoPropertyStore
	{
		private static int lastKey;

		private Dictionary<int, object> objects;
		private Dictionary<int, int> integers;

		/// <summary>
		/// Makes a key unique in the process.
		/// </summary>
		public static int CreateKey()
		{
			return Interlocked.Increment(ref lastKey);
		}

		public bool ContainsObject(int key)
		{
			return this.objects != null && this.objects.ContainsKey(key);
		}

		public object GetObject(int key)
		{
			bool found;
			return this.GetObject(key, out found);
		}

		public object GetObject(int key, out bool found)
		{
			object value = null;
			found = this.objects != null && this.objects.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Stores the value; null removes the key.
		/// </summary>
		public object SetObject(int key, object value)
		{
			if (value == null)
			{
				if (this.objects != null)
					this.objects.Remove(key);
			}
			else
			{
				if (this.objects == null)
					this.objects = new Dictionary<int, object>();

				this.objects[key] = value;
			}

			return value;
		}

		public bool ContainsInteger(int key)
		{
			return this.integers != null && this.integers.ContainsKey(key);
		}

		public int GetInteger(int key)
		{
			bool found;
			return this.GetInteger(key, out found);
		}

		public int GetInteger(int key, out bool found)
		{
			int value = 0;
			found = this.integers != null && this.integers.TryGetValue(key, out value);
			return value;
		}

		public void SetInteger(int key, int value)
		{
			if (this.integers == null)
				this.integers = new Dictionary<int, int>();

			this.integers[key] = value;
		}

		public void RemoveInteger(int key)
		{
			if (this.integers != null)
				this.integers.Remove(key);
		}

		/// <summary>
		/// The colour stored under the key, or Color.Empty.
		/// </summary>
		public System.Drawing.Color GetColor(int key)
		{
			object value = this.GetObject(key);
			return value is System.Drawing.Color ? (System.Drawing.Color)value : System.Drawing.Color.Empty;
		}

		public void SetColor(int key, System.Drawing.Color value)
		{
			this.SetObject(key, value.IsEmpty ? null : value);
		}

		public void RemoveObject(int key)
		{
			if (this.objects != null)
				this.objects.Remove(key);
		}
	}
}
