/*
 * An ICollection base whose Count, CopyTo and enumeration all delegate to the ArrayList from the
 * List property. Derived classes override that property to supply their storage, and SyncRoot is
 * the instance itself.
 */
using System;
using System.Collections;

namespace Allabex.Core.MonoControls
{
	public class MibeLioCollection : MarshalByRefObject, ICollection
	{
		#region Properties

		public virtual int Count => List.Count;
		public bool IsReadOnly => false;

		public bool IsSynchronized => false;
		protected virtual ArrayList List => null;

		public object SyncRoot => this;
		#endregion
		#region Methods

		public void CopyTo(Array ar, int index)
		{
			List.CopyTo(ar, index);
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
		#endregion
	}
}
