using System;
using System.Collections;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Grid
{
    /// <summary>
    /// The row list under the grid or under a parent row. It is read-only from outside, and only
    /// internal Add and Remove change it.
    /// </summary>
    public class MonoRowsCollection : SubObjectsCollectionBase, IComparer, IEnumerable<MonoGridRow>
    {
        readonly MonoGridControl m_grid;
        private MonoGridRow m_parentRow;
        private  SparseArray sparseArray = null;

        /// <summary>
        /// Initializes a new instance of the RowsCollection class
        /// </summary>
        /// <param name="grid">The grid the rows belong to</param>        
        internal MonoRowsCollection(MonoGridControl grid, MonoGridRow parentRow)
        {
            // The sparse array is created before anything else, so SparseArray is never null after
            // construction.
            EnsureSparseArrayCreated();
            m_grid = grid;
            m_parentRow = parentRow;
        }

        /// <summary>
        /// Initializes a new instance of the RowsCollection class
        /// </summary>
        private MonoRowsCollection()
        {
            EnsureSparseArrayCreated();
        }

        #region Public properties

        /// <summary>
        /// Gets the row at the specified zero-based index.
        /// </summary>
        /// <param name="index">The zero -based index of the row to retrieve</param>
        /// <returns>The Row at the specified zero-based index</returns>
        public MonoGridRow this[int index] { get { return (MonoGridRow)GetItem(index); } }

        public MonoGridRow ParentRow => m_parentRow;

        /// <summary>
        /// Gets a value indicating whether the rows collection is read-only.
        /// </summary>
        public override bool IsReadOnly { get { return true; } }

        /// <summary>Gets the initial capacity of the the collection</summary>
        protected override int InitialCapacity { get { return 10; } }

        /// <summary>Gets the internal sparse array that backs the collection</summary>
        internal SparseArray SparseArray { get { return sparseArray; } }

        /// <summary>Represents all the rows</summary>
        public override object[] All
        {
            get
            {
                // A new snapshot array is built on each read. Later changes to the collection do
                // not affect an array already returned.
                var arr = new MonoGridRow[Count];
                for (var i = 0; i < Count; i++) arr[i] = this[i];
                return arr;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion Public properties

        #region Methods

        internal void Add(MonoGridRow row) => InternalAdd(row);

        /// <summary>Removes the specified row from the collection.</summary>
        /// <param name="row">The row to remove</param>
        internal void Remove(MonoGridRow row) => InternalRemove(row);

        /// <summary>Ensures that the sparse array is created</summary>
        private void EnsureSparseArrayCreated() => sparseArray ??= new SparseArray();

        #endregion

        #region IComparer Members

        /// <summary>
        /// Every pair compares as equal, so sorting through this comparer leaves the order as it
        /// is.
        /// </summary>
        int IComparer.Compare(object x, object y) => 0;

        #endregion

        #region IEnumerable<MonoGridRow> Members

        /// <summary>
        /// Wraps the non-generic enumerator and casts each item. An item that is not a MonoGridRow
        /// throws InvalidCastException. The finally block disposes the inner enumerator even if
        /// enumeration stops early.
        /// </summary>
        IEnumerator<MonoGridRow> IEnumerable<MonoGridRow>.GetEnumerator()
        {
            IEnumerator l_enumerator = GetEnumerator();
            try
            {
                while (l_enumerator.MoveNext())
                {
                    yield return (MonoGridRow)l_enumerator.Current;
                }
            }
            finally
            {
                IDisposable l_disp = l_enumerator as IDisposable;
                l_disp?.Dispose();
            }
        }

        #endregion
    }
}
