/*
 * A grid row backed by a Gtk tree store. When the base raises Added, the row appends itself to the
 * control's TreeStore, under its ParentRow's iter when one is set, and keeps the returned
 * TreeIter; on Removed it deletes that iter and disposes itself. Cell values are read and written
 * through the row's type descriptor, and a per-row dictionary holds values for keys the descriptor
 * cannot handle. Rows built without a descriptor become group-by rows unless a row type is passed
 * explicitly. Background and foreground colours are kept both in fields and in tree-store columns
 * 1 and 2.
 */
using System;
using System.Collections.Generic;
using Gtk;
using Allabex.Core.MonoControls.Shared;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Grid
{
    public class MonoGridRow : SubObjectBase
    {
        private readonly MonoGridControl m_control;
        private readonly MonoRowsCollection m_parentCollection;
        private MonoCellsCollection m_cells;
        private TreeIter m_iter;
        /// <summary>
        /// Defaults are white background and black foreground. They reach the store only when a
        /// colour setter runs, except for non-data rows, which get their own colours written when
        /// they are appended.
        /// </summary>
        private Gdk.Color m_bgColor = new Gdk.Color(255, 255, 255);
        private Gdk.Color m_fgColor = new Gdk.Color(0, 0, 0);
        private MonoGridColumn m_groupByColumn;
        /// <summary>
        /// Readonly, but the three-argument constructor still overrides it after the chained
        /// constructor has derived it from the descriptor.
        /// </summary>
        private readonly MonoRowType m_rowType = MonoRowType.DataRow;

        private readonly ICustomTypeDescriptor m_customTypeDescriptor;
        private PropertyDescriptorCollection m_properties;
        private Dictionary<string, object> m_additionalProperties;

        private MonoGridRow m_parentRow;

        public TreeIter Iter => m_iter;

        /// <summary>
        /// ╨Ш╨╜╨┤╨╡╨║╤Б ╤В╨╡╨║╤Г╤Й╨╡╨╣ ╤Б╤В╤А╨╛╨║╨╕ ╨▓ ╨║╨╛╨╗╨╗╨╡╨║╤Ж╨╕╨╕ ╨┐╨╛╨╛╨╗╨╡╨╣
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get
            {
                // The constructors shown leave m_parentCollection null, so the position comes from
                // Control.Rows; any exception from the lookup is reported as -1.
                try
                {
                    if (Control != null && m_parentCollection == null)
                    {
                        return Control.Rows.IndexOf(this);
                    }
                    return m_parentCollection.IndexOf(this);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// ╨в╨╛╨╗╤М╨║╨╛ ╨┤╨╗╤П ╨Ф╨╗╤П ╨║╨╛╨╜╨║╤А╨╡╤В╨╜╨╛╨╣ ╤Б╤В╤А╨╛╨║╨╕, ╨┐╨╛╨╗╤Г╤З╨╕╤В╤М ╨┤╨╡╤Д╨╛╨╗╤В╨╜╨╛╨╡ ╨╖╨╜╨░╤З╨╡╨╜╨╕╨╡ ╤Ж╨▓╨╡╤В╨░ ╤Б╤В╤А╨╛╨║╨╕ ╨┤╨╗╤П ╨╡╤С ╨╜╨░╤Б╤В╤А╨╛╨╣╨║╨╕
        /// </summary>
        public System.Drawing.Color BgColor
        {
            get => ColorUtils.ToDrawingColor(m_bgColor);
            set
            {
                m_bgColor = ColorUtils.ToGdkColor(value);
                // Column 1 of the tree store holds the background colour, and writing it needs the
                // m_iter that GridRowAdded sets, so the row must already have been added.
                m_control.TreeStore.SetValue(m_iter, 1, m_bgColor);
            }
        }

        /// <summary>
        /// ╨в╨╛╨╗╤М╨║╨╛ ╨┤╨╗╤П ╨Ф╨╗╤П ╨║╨╛╨╜╨║╤А╨╡╤В╨╜╨╛╨╣ ╤Б╤В╤А╨╛╨║╨╕, ╨┐╨╛╨╗╤Г╤З╨╕╤В╤М ╨┤╨╡╤Д╨╛╨╗╤В╨╜╨╛╨╡ ╨╖╨╜╨░╤З╨╡╨╜╨╕╨╡ ╤Ж╨▓╨╡╤В╨░ ╤Б╤В╤А╨╛╨║╨╕ ╨┤╨╗╤П ╨╡╤С ╨╜╨░╤Б╤В╤А╨╛╨╣╨║╨╕
        /// </summary>
        public System.Drawing.Color FgColor
        {
            get => ColorUtils.ToDrawingColor(m_fgColor);
            set
            {
                m_fgColor = ColorUtils.ToGdkColor(value);
                // Column 2 of the tree store holds the foreground colour, and writing it likewise
                // needs the row to have been added.
                m_control.TreeStore.SetValue(m_iter, 2, m_fgColor);
            }
        }

        /// <summary>
        /// ╨в╨╕╨┐ ╤Б╤В╤А╨╛╨║╨╕
        /// </summary>
        /// <value>The type of the row.</value>
        public MonoRowType RowType => m_rowType;
        /// <summary>
        /// ╨н╨╗╨╡╨╝╨╡╨╜╤В ╤Б╨╛╨┤╨╡╤А╨╢╨╕╤В ╨┤╨░╨╜╨╜╤Л╨╡
        /// </summary>
        public bool IsDataRow => m_rowType == MonoRowType.DataRow;
        /// <summary>
        /// ╨н╨╗╨╡╨╝╨╡╨╜╤В ╤Б╨╛╨┤╨╡╤А╨╢╨╕╤В ╨│╤А╤Г╨┐╨┐╨╕╤А╨╛╨▓╨║╤Г
        /// </summary>
        public bool IsGroupByRow => m_rowType == MonoRowType.GroupByRow;
        /// <summary>
        /// ╨н╨╗╨╡╨╝╨╡╨╜╤В ╤Б╨╛╨┤╨╡╤А╨╢╨╕╤В ╤Д╨╕╨╗╤М╤В╤А
        /// </summary>
        public bool IsFilterRow => m_rowType == MonoRowType.FilterRow;

        /// <summary>
        /// ╨Ъ╨╛╨╗╨╛╨╜╨║╨░ ╨┐╨╛ ╨║╨╛╤В╨╛╤А╨╛╨╣ ╨│╤А╤Г╨┐╨┐╨╕╤А╤Г╨╡╨╝ ╤Б╤В╤А╨╛╨║╨╕
        /// </summary>
        /// <value>The group by column.</value>
        public MonoGridColumn GroupByColumn
        {
            get => m_groupByColumn;
            set => m_groupByColumn = value;
        }

        internal ICustomTypeDescriptor CustomTypeDescriptor
        {
            get => m_customTypeDescriptor;
            set
            {
            }
        }

        internal PropertyDescriptorCollection Properties
        {
            // Fetched once and cached. For a group-by row the descriptor is null, so GetProperties
            // throws, nothing is cached, and the callers' catch blocks handle it on every call.
            get => m_properties ?? (m_properties = CustomTypeDescriptor.GetProperties());
        }

        internal Dictionary<string, object> AdditionalProperties
        {
            // Created on first use. It holds values for column keys that have no writable property
            // on the descriptor.
            get => m_additionalProperties ?? (m_additionalProperties = new Dictionary<string, object>());
        }

        public MonoGridControl Control => m_control;
        public MonoRowsCollection ParentCollection => m_parentCollection;
        /// <summary>
        /// Read only in GridRowAdded, so it must be set before the row is added; changing it later
        /// does not move the existing tree-store entry.
        /// </summary>
        public MonoGridRow ParentRow
        {
            get => m_parentRow;
            set => m_parentRow = value;
        }

        internal MonoGridRow(MonoGridControl control, ICustomTypeDescriptor typeDescriptor)
        {
            if (control == null) throw new ArgumentNullException("LE_ArgumentNullException_225");
            // A null descriptor marks a group-by row, which has no bound object; its cell values
            // can only come from AdditionalProperties.
            m_rowType = typeDescriptor == null ? MonoRowType.GroupByRow : MonoRowType.DataRow;
            m_customTypeDescriptor = typeDescriptor;
            m_control = control;
            m_parentCollection = null;

            // These handlers tie the tree-store entry's lifetime to the row's Added and Removed
            // events from the base.
            Added += GridRowAdded;
            Removed += GridRowRemoved;
        }

        internal MonoGridRow(MonoGridControl control, ICustomTypeDescriptor typeDescriptor, MonoRowType rowType) : this(control, typeDescriptor)
        {
            m_rowType = rowType;
        }
        /// <summary>
        /// Created on first access; HasCells stays false until then.
        /// </summary>
        public virtual MonoCellsCollection Cells => m_cells ?? (m_cells = new MonoCellsCollection(this));
        internal bool HasCells => !(null == m_cells);
        public ICustomTypeDescriptor GetCustomTypeDescriptor()
        {
            return m_customTypeDescriptor;
        }

        private void GridRowRemoved(object sender, EventArgs eventArgs)
        {
            // TreeStore.Remove takes the iter by reference. Resetting it to TreeIter.Zero
            // afterwards leaves the row pointing at no store entry before it is disposed.
            m_control.TreeStore.Remove(ref m_iter);
            m_iter = TreeIter.Zero;
            Dispose();
        }

        private void GridRowAdded(object sender, EventArgs eventArgs)
        {
            if (ParentRow != null)
            {
                // Data rows store only the row object in column 0. Other rows also get a light
                // blue background (170, 215, 255) and a black foreground in columns 1 and 2.
                // Nesting reads ParentRow.Iter, so the parent must have been added first.
                m_iter = IsDataRow
                    ? m_control.TreeStore.AppendValues(ParentRow.Iter, this)
                    : m_control.TreeStore.AppendValues(ParentRow.Iter, this, new Gdk.Color(170, 215, 255),
                    new Gdk.Color(0, 0, 0));
            }
            else
            {
                m_iter = IsDataRow
                    ? m_control.TreeStore.AppendValues(this)
                    : m_control.TreeStore.AppendValues(this, new Gdk.Color(170, 215, 255),
                    new Gdk.Color(0, 0, 0));
            }
        }        

        /// <summary>
        /// ╨Я╤А╨╛╨▓╨╡╤А╨║╨░ ╨╜╨░╨╗╨╕╤З╨╕╤П ╤П╤З╨╡╨╣╨║╨╕ ╨┤╨╗╤П ╨┤╨░╨╜╨╜╨╛╨╣ ╨║╨╛╨╗╨╛╨╜╨║╨╕
        /// </summary>
        public bool HasCell(MonoGridColumn column)
        {
            // Reads m_cells rather than Cells, so asking does not create the cells collection;
            // without one the answer is false.
            if (m_cells != null) return m_cells.HasCell(column); else return false;
        }
        /// <summary>
        /// ╨Я╤А╨╛╨▓╨╡╤А╨║╨░ ╨╜╨░╨╗╨╕╤З╨╕╤П ╤П╤З╨╡╨╣╨║╨╕ ╨┤╨╗╤П ╨┤╨░╨╜╨╜╨╛╨╣ ╨║╨╛╨╗╨╛╨╜╨║╨╕
        /// </summary>
        public bool HasCell(int columnIndex)
        {
            return m_cells != null && m_cells.HasCell(columnIndex);
        }
        /// <summary>
        /// ╨Я╤А╨╛╨▓╨╡╤А╨║╨░ ╨╜╨░╨╗╨╕╤З╨╕╤П ╤П╤З╨╡╨╣╨║╨╕ ╨┤╨╗╤П ╨┤╨░╨╜╨╜╨╛╨╣ ╨║╨╛╨╗╨╛╨╜╨║╨╕
        /// </summary>
        public bool HasCell(string columnKey)
        {
            return m_cells != null && m_cells.HasCell(columnKey);
        }      

        /// <summary>
        /// ╨Я╨╛╨╗╤Г╤З╨╡╨╜╨╕╨╡ ╨╖╨╜╨░╤З╨╡╨╜╨╕╤П ╤П╤З╨╡╨╣╨║╨╕ ╨┤╨╗╤П ╨┤╨░╨╜╨╜╨╛╨╣ ╨║╨╛╨╗╨╛╨╜╨║╨╕
        /// </summary>
        /// <param name="columnKey">╨Ъ╨╗╤О╤З ╨║╨╛╨╗╨╛╨╜╨║╨╕</param>
        public object GetCellValue(string columnKey)
        {
            // The column is looked up by key on the control, and the value is then resolved by the
            // column overload.
            var column = Control.Columns[columnKey];
            return GetCellValue(column);
        }

        /// <summary>
        /// The row's property is the one named by the column's key. If reading it fails, for example
        /// for a column that binds no property of the row, the value
        /// falls back to AdditionalProperties under the column key. If the key is not there, the
        /// result is null.
        /// </summary>
        public virtual object GetCellValue(MonoGridColumn column)
        {
            try
            {
                // The indexer returns null for an unknown property name, and a null descriptor
                // makes Properties throw; either way control lands in the catch.
                return Properties[column.Key].GetValue(CustomTypeDescriptor);
            }
            catch (Exception ex)
            {
                return AdditionalProperties.ContainsKey(column.Key) ? AdditionalProperties[column.Key] : null;
            }
        }
        /// <summary>
        /// ╨г╤Б╤В╨░╨╜╨╛╨▓╨║╨░ ╨╖╨╜╨░╤З╨╡╨╜╨╕╤П ╤П╤З╨╡╨╣╨║╨╕ ╨┤╨╗╤П ╨┤╨░╨╜╨╜╨╛╨╣ ╨║╨╛╨╗╨╛╨╜╨║╨╕
        /// </summary>
        internal bool SetCellValue(MonoGridColumn column, object val)
        {
            try
            {
                // True means the value went to the bound object. False means it was kept only in
                // AdditionalProperties, replacing any earlier value for that key. A group-by row,
                // for example, always returns false here, and GetCellValue later returns the
                // stored value.
                Properties[column.Key].SetValue(CustomTypeDescriptor, val);
                return true;
            }
            catch (Exception ex)
            {
                if (AdditionalProperties.ContainsKey(column.Key))
                    AdditionalProperties[column.Key] = val;
                else
                    AdditionalProperties.Add(column.Key, val);
                return false;
            }
        }

        internal virtual MonoGridCell CreateCell(MonoGridColumn column)
        {
            return new MonoGridCell(m_cells, column);
        }       
    }
}
