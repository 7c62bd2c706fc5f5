/*
 * Keyed collection of the grid's columns, built on the shared sub-object collection base. Add,
 * AddRange and Insert all end in InternalAdd or InternalInsert, which subscribe the collection to
 * the column's SubObjectPropChanged once. Remove, RemoveAt and Clear unsubscribe it. Add(),
 * Add(key, caption) and Insert raise a Toolbar notification, and removals raise Remove, while
 * Add(object), AddRange and Clear raise none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Grid
{
    public class MonoColumnsCollection : KeyedSubObjectsCollectionBase
    {
        private MonoGridControl m_grid;
        /// <summary>
        /// Starting capacity handed to the base through InitialCapacity.
        /// </summary>
        private int initialCapacity = 5;
        /// <summary>
        /// Gives code in the same assembly direct access to the base's List.
        /// </summary>
        internal ArrayList listInternal = null;

        public MonoColumnsCollection(MonoGridControl grid)
        {
            m_grid = grid;
            listInternal = List;
        }

        #region Properties

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override int InitialCapacity
        {
            get { return initialCapacity; }
        }

        public override object[] All
        {
            get { return base.All; }
            // The item array can be read but not replaced.
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region Indexing

        public MonoGridColumn this[int index]
        {
            get { return (MonoGridColumn)GetItem(index); }
        }

        public MonoGridColumn this[string key]
        {
            get { return (MonoGridColumn)GetItem(key); }
        }

        #endregion

        #region AddRemove

        public MonoGridColumn Add()
        {
            var column = new MonoGridColumn(m_grid);
            // InternalAdd detaches the handler before attaching it again, so it stays attached once.
            column.SubObjectPropChanged += SubObjectPropChangeHandler;

            InternalAdd(column);
            NotifyPropChange(Allabex.Core.MonoControls.Shared.PropertyIds.Toolbar);
            return column;
        }

        public int Add(object obj)
        {
            if (obj == null)
                throw new ArgumentException("LE_ArgumentException_113");

            var column = obj as MonoGridColumn;

            // Anything other than a MonoGridColumn is rejected, with its runtime type name in the
            // exception.
            if (column == null)
                throw new ArgumentException("LER_Exception_316", obj.GetType().Name);

            // Returns the index reported by the base add and raises no Toolbar notification.
            return InternalAdd(column);
        }

        public void AddRange(object[] columns)
        {
            if (columns == null)
                throw new ArgumentNullException();

            // Each item goes through Add(object), so a bad item throws after the items before it
            // were already added.
            foreach (var obj in columns)
                Add(obj);
        }

        public MonoGridColumn Add(string key)
        {
            return Add(key, null);
        }

        [Obsolete("Insert is deprecated, please use Add instead.")]
        public MonoGridColumn Insert(int index, string key)
        {
            // An existing key is rejected before any column is created; with a null key the column
            // is built without one.
            this.ValidateKeyDoesNotExist(key);

            var column = key != null ? new MonoGridColumn(m_grid, key) : new MonoGridColumn(m_grid);
            column.SubObjectPropChanged += SubObjectPropChangeHandler;

            this.InternalInsert(index, column);
            return column;
        }

        public MonoGridColumn Add(string key, string caption)
        {
            this.ValidateKeyDoesNotExist(key);

            var column = new MonoGridColumn(m_grid, key);
            column.SubObjectPropChanged += SubObjectPropChangeHandler;

            InternalAdd(column);
            NotifyPropChange(Allabex.Core.MonoControls.Shared.PropertyIds.Toolbar);
            return column;
        }

        internal new int InternalAdd(MonoGridColumn column)
        {
            // Detaching first means a column whose handler is already attached still ends up with
            // one handler, not two.
            column.SubObjectPropChanged -= SubObjectPropChangeHandler;
            column.SubObjectPropChanged += SubObjectPropChangeHandler;
            var index = base.InternalAdd(column);
            return index;
        }

        internal new void InternalInsert(int index, MonoGridColumn column)
        {
            base.InternalInsert(index, column);
            // Same detach-then-attach step, done after the base insert.
            column.SubObjectPropChanged -= SubObjectPropChangeHandler;
            column.SubObjectPropChanged += SubObjectPropChangeHandler;
            NotifyPropChange(Allabex.Core.MonoControls.Shared.PropertyIds.Toolbar);
        }

        public void Remove(int index)
        {
            // Resolves the column by position and goes through Remove(object), which detaches it
            // and raises the notification.
            Remove(this[index]);
        }

        public void Remove(string key)
        {
            Remove(this[key]);
        }

        public void Remove(object value)
        {
            if (value == null)
                throw new ArgumentException("LE_ArgumentException_118");

            var col = value as MonoGridColumn;

            if (col == null)
                throw new ArgumentException("LER_Exception_339", value.GetType().Name);

            // Detached before removal, so the removed column no longer reports changes to this
            // collection.
            col.SubObjectPropChanged -= SubObjectPropChangeHandler;
            InternalRemove(col);
            NotifyPropChange(Allabex.Core.MonoControls.Shared.PropertyIds.Remove);
        }

        public new void RemoveAt(int index)
        {
            if (index > Count || index < 0)
                throw new ArgumentException("LE_ArgumentException_116");

            // The column is fetched before removal because it can no longer be reached by index
            // afterwards.
            var detail = this[index];
            InternalRemoveAt(index);

            if (detail != null)
            {
                detail.SubObjectPropChanged -= SubObjectPropChangeHandler;
                NotifyPropChange(Allabex.Core.MonoControls.Shared.PropertyIds.Remove);
            }
        }

        /// <summary>
        /// Detaches the handler from every column before the base clears the list.
        /// </summary>
        new internal void Clear()
        {
            foreach (MonoGridColumn column in List)
            {
                column.SubObjectPropChanged -= SubObjectPropChangeHandler;
            }
            
            InternalClear();
        }

        #endregion

        /// <summary>
        /// Typed enumerator, so foreach over the collection yields MonoGridColumn directly.
        /// </summary>
        public ColumnEnumerator GetEnumerator()
        {
            return new ColumnEnumerator(this);
        }
    }

    public class ColumnEnumerator : DisposableObjectEnumeratorBase
    {
        public ColumnEnumerator(MonoColumnsCollection columns)
            : base(columns)
        {
        }

        /// <summary>
        /// Hides the base Current with a typed one that casts IEnumerator.Current.
        /// </summary>
        public new MonoGridColumn Current
        {
            get { return (MonoGridColumn)((IEnumerator)this).Current; }
        }
    }
}
