/*
 * Walks a DisposableObjectCollectionBase by position, reading each item through GetItem and
 * checking Count afresh on every call, so the walk follows the collection as it is at that moment.
 */
using System;
using System.Collections;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Enumerates the items of a DisposableObjectCollectionBase by index.
	/// </summary>
	public class DisposableObjectEnumeratorBase : IEnumerator, IDisposable
	{
		private DisposableObjectCollectionBase collection;
		/// <summary>
		/// -1 puts the walk before the first item, so the first MoveNext reaches index 0.
		/// </summary>
		private int index = -1;

		public DisposableObjectEnumeratorBase(DisposableObjectCollectionBase collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			this.collection = collection;
		}

		public object Current
		{
			get
			{
				if (this.collection == null || this.index < 0 || this.index >= this.collection.Count)
					throw new InvalidOperationException();

				return this.collection.GetItem(this.index);
			}
		}

		public bool MoveNext()
		{
			if (this.collection == null)
				return false;

			// The index stops at Count, so MoveNext after the end keeps returning false.
			if (this.index < this.collection.Count)
				this.index++;

			return this.index < this.collection.Count;
		}

		public void Reset()
		{
			this.index = -1;
		}

		public void Dispose()
		{
			this.collection = null;
		}
	}
}
