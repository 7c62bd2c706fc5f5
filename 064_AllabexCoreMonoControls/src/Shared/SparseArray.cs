using System.Collections.Generic;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// A list of a given length in which only the positions that hold an item take memory.
	/// </summary>
	public class SparseArray
	{
		private readonly Dictionary<int, object> items = new Dictionary<int, object>();
		private int count;

		public int Count
		{
			get { return this.count; }
			set
			{
				this.count = value;
				List<int> outside = new List<int>();
				foreach (int index in this.items.Keys)
				{
					if (index >= value)
						outside.Add(index);
				}

				foreach (int index in outside)
					this.items.Remove(index);
			}
		}

		/// <summary>
		/// The item at the index, or null where none was set.
		/// </summary>
		public object this[int index]
		{
			get
			{
				object item;
				return this.items.TryGetValue(index, out item) ? item : null;
			}
			set
			{
				if (value == null)
					this.items.Remove(index);
				else
					this.items[index] = value;

				if (index >= this.count)
					this.count = index + 1;
			}
		}

		public void Clear()
		{
			this.items.Clear();
			this.count = 0;
		}
	}
}
