/*
 * Binds one grid column to a GTK tree view column and the single cell renderer that draws and
 * edits its cells. Setting the style through ChangeStyle picks the renderer, connects its edit
 * events and installs CellDataFunction. CellDataFunction reads a MonoGridRow from model column 0
 * and a colour from model column 1, and paints the cell from the row's value. The edit handlers
 * resolve a tree path back to that row with GetRow, write the new value into its cell and notify
 * the grid. OnAddedToCollection puts the column into the grid's tree view and replaces GTK's
 * header content with Header.VBox. Header clicks run single or Shift-based multi-column sorting
 * through the grid's sort model, using the MultiSorting flag and SortBox.Index that all columns of
 * the collection share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Gtk;

using System.Diagnostics;
using Gdk;

using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Grid.Renderers;

namespace Allabex.Core.MonoControls.Grid
{
    #region MonoGridColumn
    /// <summary>
    /// Each instance belongs to one MonoGridControl, fixed at construction. Most members reach the
    /// tree view, model and column collection through Grid without a null check, so a column is
    /// only usable with a real grid.
    /// </summary>
    public class MonoGridColumn : KeyedSubObjectBase
    {
        #region Private fields
        #region Style fields
        /// <summary>
        /// The constructors build the first renderer from this value, so a new column starts with a
        /// text renderer.
        /// </summary>
        MonoGridColumnStyle m_style = MonoGridColumnStyle.Default;
        string m_format;
        IFormatProvider m_formatInfo;
        string m_maskInputString;
        List<string> m_valueList;
        /// <summary>
        /// ChangeStyle applies this value again to every new renderer, so the edit mode survives a
        /// change of style.
        /// </summary>
        MonoActivation m_cellActivation = MonoActivation.AllowEdit;
        /// <summary>
        /// Null until Header is first read.
        /// </summary>
        MonoColumnHeader m_header;
        #endregion

        /// <summary>
        /// Null means string; the Type getter fills it in on first read.
        /// </summary>
        Type m_type;
        readonly MonoGridControl m_grid;
        PropertyDescriptor m_propertyDescriptor;
        TreeViewColumn m_treeViewColumn;
        CellRenderer m_cellRenderer;
        /// <summary>
        /// Cached position in the parent collection. Index checks it against the list before
        /// trusting it.
        /// </summary>
        int m_index;
        /// <summary>
        /// Stays -1 until VisibleIndex is assigned; nothing in this class derives it.
        /// </summary>
        int m_visibleIndex = -1;
        /// <summary>
        /// Written by the Width setter only. The getter reports the live GTK width instead.
        /// </summary>
        int m_width = 20;
        /// <summary>
        /// True while this column takes part in a Shift-click multi-column sort. Other columns read
        /// and reset this flag in TreeViewColumnClicked and SortTreeFunc.
        /// </summary>
        internal Boolean MultiSorting;

        #endregion

        #region Public properties
        #region Display properties
        /// <summary>
        /// Визуальное отображение столбца
        /// </summary>
        public MonoGridColumnStyle Style
        {
            get
            {
                return m_style;
            }
            set
            {
                // Assigning the current style again does nothing, so the renderer and its handlers
                // are not rebuilt.
                if (m_style != value)
                {
                    // Values outside the enum are rejected before anything is stored.
                    if (!Enum.IsDefined(typeof(MonoGridColumnStyle), value))
                    {
                        throw new InvalidEnumArgumentException("Style", (int)value, typeof(MonoGridColumnStyle));
                    }

                    m_style = value;
                    // Replaces the renderer to match the new style.
                    ChangeStyle();
                }
            }
        }

        /// <summary>
        /// Формат отображения
        /// </summary>
        public string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                if (m_format != value)
                {
                    // The value is read by FormatDisplayText each time a cell is drawn. Assigning
                    // it does not redraw the view itself.
                    m_format = value;
                }
            }
        }

        /// <summary>
        /// Формат отображения
        /// </summary>
        public IFormatProvider FormatInfo
        {
            get
            {
                return m_formatInfo;
            }
            set
            {
                if (m_formatInfo != value)
                {
                    // Used together with Format by FormatDisplayText. Dates also take their short
                    // date pattern from it when it is a CultureInfo.
                    m_formatInfo = value;
                }
            }
        }

        public string MaskInput
        {
            get { return m_maskInputString; }
            set
            {
                if (m_maskInputString != value)
                {
                    m_maskInputString = value;
                }
            }
        }

        /// <summary>
        /// Доступность ячеек столбца для редактирования
        /// </summary>
        public MonoActivation CellActivation
        {
            get
            {
                return m_cellActivation;
            }
            set
            {
                m_cellActivation = value;
                // For checkbox renderers the modes are swapped against text renderers: AllowEdit
                // makes them Activatable and NoEdit makes them Editable. Any other MonoActivation
                // value is stored but leaves the renderer as it was.
                switch (value)
                {
                    case MonoActivation.AllowEdit:
                        {
                            CellRenderer.Mode =
                                CellRenderer is MonoCheckBoxRenderer
                                    ? CellRendererMode.Activatable
                                    : CellRendererMode.Editable;

                            // Text renderers also carry their own Editable flag, which must follow
                            // the mode or editing would still start.
                            if (CellRenderer is MonoTextCellRenderer)
                            {
                                ((MonoTextCellRenderer)CellRenderer).Editable = true;
                            }
                        }
                        break;
                    case MonoActivation.NoEdit:
                        {
                            CellRenderer.Mode =
                                CellRenderer is MonoCheckBoxRenderer
                                    ? CellRendererMode.Editable
                                    : CellRendererMode.Activatable;

                            if (CellRenderer is MonoTextCellRenderer)
                            {
                                ((MonoTextCellRenderer)CellRenderer).Editable = false;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Доступность расчета суммы
        /// </summary>
        public Boolean AllowRowSummaries
        {
            get
            {
                // Reading this creates the header if it does not exist yet.
                return Header.AutosumButton.Visible;
            }
            set
            {
                Header.AutosumButton.Visible = value;
            }
        }

        public List<String> ValueList { get => m_valueList; set => m_valueList = value; }
        #endregion

        /// <summary>
        /// Заголовок столбца
        /// </summary>
        public MonoColumnHeader Header
        {
            get
            {
                // Created on first access and kept, so every caller sees the same header widgets.
                return m_header ?? (m_header = new MonoColumnHeader(this));
            }
        }

        /// <summary>
        /// Тип данных столбца
        /// </summary>
        public Type Type
        {
            get
            {
                // Falls back to string and stores it, so later reads return the same type.
                return m_type ?? (m_type = typeof(string));
            }
            internal set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Свойство, определенное для данного столбца
        /// </summary>
        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                return m_propertyDescriptor;
            }
            internal set
            {
                // Key and Type follow the descriptor, so the GTK column title and the type checks
                // in CellEditorValueEdited use the bound property. A null value throws at .Name.
                m_propertyDescriptor = value;
                Key = m_propertyDescriptor.Name;
                Type = m_propertyDescriptor.PropertyType;
            }
        }

        internal Gtk.TreeViewColumn TreeViewColumn
        {
            get
            {
                // Created on first access. Setting Style, Width, Hidden or VisibleIndex all create
                // it if needed.
                return m_treeViewColumn ?? (m_treeViewColumn = new TreeViewColumnEx(this));
            }
        }

        internal CellRenderer CellRenderer
        {
            get
            {
                // Used when no renderer is stored: creates and keeps an editable text renderer
                // with 5 px padding, 9 pt Arial and height 14. The constructors normally assign a
                // renderer through ChangeStyle first.
                return m_cellRenderer ??
                (
                       m_cellRenderer =
                           new MonoTextCellRenderer(this) 
                           { 
                               Mode = CellRendererMode.Editable, 
                               Editable = true, 
                               Xpad = 5, 
                               SizePoints = 9.0,
                               Family = "Arial",
                               Height = 14
                           }
                );
            }
            set
            {
                m_cellRenderer = value;
            }
        }

        public CellRenderer Renderer
        {
            get
            {
                // Public read-only access to the same renderer instance used internally.
                return CellRenderer;
            }
        }

        public int Index
        {
            get
            {
                try
                {
                    // The cached index is returned only while it is in range and the list still
                    // holds this column at that slot. Example: a column cached at 2 that moved to
                    // slot 0 finds another column at 2, so it falls through to IndexOf and caches
                    // 0.
                    if (m_index >= 0 && m_index < this.Grid.Columns.listInternal.Count && this == this.Grid.Columns.listInternal[m_index])
                    {
                        return m_index;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the lookup above is treated like a stale cache. The
                    // assertion is only evaluated in debug builds.
                    Debug.Assert(Grid.Columns != null && !(null == this.Grid.Columns.listInternal));
                }
                // Refreshes the cache from the collection; IndexOf reports where this column now
                // sits.
                return (m_index = this.ParentCollection.IndexOf(this));
            }
        }

        /// <summary>
        /// Visible position of this column.
        /// </summary>
        public int VisibleIndex 
        { 
            get
            {
                return m_visibleIndex; 
            }
            set
            {
                m_visibleIndex = value;
                // The position goes to the cell-layout Reorder of the tree view column, which
                // places this renderer among that column's cells. Moving the column among the
                // grid's columns is done by Reorder(MonoGridColumn).
                this.TreeViewColumn.Reorder(this.CellRenderer, m_visibleIndex);
            }
        }

        /// <summary>
        /// Column width.
        /// </summary>
        public int Width
        {
            get
            {
                // Returns the width GTK currently gives the column, not the last value assigned.
                return this.TreeViewColumn.Width;
            }
            set
            {
                // Pinning both minimum and maximum to one value fixes the width, e.g. 80 gives
                // MinWidth = MaxWidth = 80. OnAddedToCollection later sets MinWidth to 30, so a
                // width assigned before the column is added keeps only its maximum.
                m_width = value;
                this.TreeViewColumn.MinWidth = m_width;
                this.TreeViewColumn.MaxWidth = m_width;
            }
        }

        /// <summary>
        /// Ссылка на родительскую таблицу
        /// </summary>
        public MonoGridControl Grid
        {
            get
            {
                return m_grid;
            }
        }

        internal MonoColumnsCollection ParentCollection
        {
            get
            {
                // Null when the column has no grid.
                return Grid == null ? null : Grid.Columns;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Create new instance
        /// </summary>
        /// <param name="grid">Parent grid</param>
        internal MonoGridColumn(MonoGridControl grid)
        {
            // The grid must be stored before ChangeStyle runs, because ApplyFont reads Grid.Font
            // for text renderers.
            m_grid = grid;
            // Reset runs before the renderer is built. Its body is empty, so it leaves all fields
            // at their initial values.
            Reset();
            ChangeStyle();
        }

        /// <summary>
        /// Create new instance of specified name.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="grid">Parent grid</param>
        internal MonoGridColumn(MonoGridControl grid, string key)
            : base(key)
        {
            // Same order as the other constructor; the key is stored by the base class first.
            m_grid = grid;
            Reset();
            ChangeStyle();
        }

        /// <summary>
        /// Hide or show column.
        /// </summary>
        public bool Hidden
        {
            // Hidden is the inverse of the tree view column's Visible flag.
            get { return !TreeViewColumn.Visible; }
            set
            {
                var newValue = !value;
                // GTK is only touched when the visibility actually changes.
                if (TreeViewColumn.Visible != newValue)
                {
                    TreeViewColumn.Visible = newValue;
                }
            }
        }

        bool m_excludeFromColumnChooser;

        /// <summary>
        /// <c>True</c> if this column is excluded from ColumnChooser.
        /// </summary>
        public bool ExcludeFromColumnChooser
        {

            get { return m_excludeFromColumnChooser; }
            // Stored only; nothing in this class reads the flag.
            set { m_excludeFromColumnChooser = value; }
        }

        private void ApplyFont(CellRenderer renderer)
        {
            // Non-text renderers keep their default font. The string has the form "Name Size",
            // e.g. a font named Arial of size 9 gives "Arial 9".
            if (renderer is MonoTextCellRenderer)
            {
                ((MonoTextCellRenderer)renderer).Font =
                    Grid.Font.Name + " " + Grid.Font.Size;
            }
        }
        #endregion

        #region Private methods

        public void Reorder(MonoGridColumn columnBefore)
        {
            // Places this column directly after the given one. With null it goes after the grid's
            // SpecialColumn, which makes it the first column after that one.
            Grid.TreeView.MoveColumnAfter(this.TreeViewColumn, columnBefore == null ? Grid.SpecialColumn : columnBefore.TreeViewColumn);
        }

        /// <summary>
        /// Returns the DataTable column bound to this column's property. This happens only when the
        /// grid's BindingList is a DataView whose table has a column of that name; otherwise, or on
        /// any exception, it returns null.
        /// </summary>
        internal DataColumn GetDataColumn()
        {
            if (m_propertyDescriptor != null)
            {
                try
                {
                    DataView table = Grid.BindingList as DataView;
                    if (table != null)
                    {
                        DataTable tabl = table.Table;
                        if (tabl != null && tabl.Columns != null && tabl.Columns.Contains(m_propertyDescriptor.Name))
                        {
                            DataColumn tempColumn = tabl.Columns[m_propertyDescriptor.Name];
                            return tempColumn;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Installed as the cell data function of this column's renderer, so GTK calls it for each
        /// row before painting this column's cell. The renderer is shared by all rows, so every
        /// property set here must be set on each call.
        /// </summary>
        private void CellDataFunction(Gtk.TreeViewColumn column, Gtk.CellRenderer cell, Gtk.TreeModel model, Gtk.TreeIter iter)
        {
            // The row object lives in model column 0 and the row colour in model column 1.
            // ChangeStyle also binds model column 2 as the foreground colour.
            object obj = model.GetValue(iter, 0);
            object color = model.GetValue(iter, 1);

            if (obj is MonoGridRow)
            {
                MonoGridRow row = (MonoGridRow)obj;
                if (cell is MonoTextCellRenderer)
                {
                    MonoTextCellRenderer renderer = (cell as MonoTextCellRenderer);
                    if (row.IsDataRow)
                    {
                        // The formatted text is escaped before being placed into Pango markup. A
                        // null result from FormatDisplayText produces an empty span.
                        string TextTemp = GLib.Markup.EscapeText(FormatDisplayText(row.Cells[this].Value) ?? string.Empty);
                        // Converts the cell's ForeColor to a named colour or a #RRGGBB string,
                        // which Pango accepts in a span colour attribute.
                        var htmlColor = System.Drawing.ColorTranslator.ToHtml(row.Cells[this].ForeColor);
                        renderer.Markup = "<span color='" + htmlColor +"'>" + TextTemp + "</span>";
                    }
                    else if (row.IsFilterRow)
                    {
                        // The filter row shows the text typed into the header filter, escaped for
                        // markup.
                        renderer.Markup = GLib.Markup.EscapeText(Header.Filter);
                    }
                    else
                    {
                        // Other rows, such as group or summary rows, start empty and only show a
                        // value when their cell text is not empty.
                        renderer.Markup = string.Empty;
                        if (row.Cells[this].Text != string.Empty)
                        {
                            (cell as MonoTextCellRenderer).Background = "gray";
                            string TextTemp = GLib.Markup.EscapeText(FormatDisplayText(row.Cells[this].Value) ?? string.Empty);
                            // In Pango markup a size of 10240 is 10 pt (1024 units per point),
                            // shown bold and black.
                            renderer.Markup = "<span color='black' size='10240'> <b>" + TextTemp + "</b> </span>";
                        }
                    }
                }
                else if (cell is MonoCheckBoxRenderer)
                {
                    MonoCheckBoxRenderer renderer = (cell as MonoCheckBoxRenderer);
                    if (row.IsDataRow)
                    {

                        bool boolResult;
                        int intResult;

                        // The cell text is tried as a bool first: "True" or "false" become checked
                        // or unchecked.
                        if (bool.TryParse(row.Cells[this].Text, out boolResult))
                        {
                            renderer.CheckedState = boolResult ? CheckedState.Checked : CheckedState.Unchecked;
                        }
                        else
                        {
                            // Integers are then tried. 0 gives unchecked, 1 gives checked and any
                            // other number, e.g. 2, gives indeterminate. Text that is neither bool
                            // nor integer, including an empty string, is shown as indeterminate.
                            if (int.TryParse(row.Cells[this].Text, out intResult))
                            {
                                switch (intResult)
                                {
                                    case 0: renderer.CheckedState = CheckedState.Unchecked; break;
                                    case 1: renderer.CheckedState = CheckedState.Checked; break;
                                    default: renderer.CheckedState = CheckedState.Indeterminate; break;
                                }
                            }
                            else
                            {
                                renderer.CheckedState = CheckedState.Indeterminate;
                            }
                        }


                    }
                    else
                    {
                        // For non-data rows only a real bool value is drawn. Any other value makes
                        // the renderer skip the cell.
                        if (row.Cells[this].Value is bool)
                        {
                            if ((bool)row.Cells[this].Value)
                            {
                                renderer.CheckedState = CheckedState.Checked;
                            }
                            else
                            {
                                renderer.CheckedState = CheckedState.Unchecked;
                            }
                        }
                        else
                        {
                            renderer.SkipRender = true;
                        }
                    }

                    // Checkbox renderers get no background attribute from ChangeStyle, so the row
                    // colour from model column 1 is applied here on each call.
                    if (color != null && color is Gdk.Color)
                    {
                        Gdk.Color tempColor = (Gdk.Color)color;
                        // The row colour is used when any channel is non-zero; otherwise white
                        // is used.
                        if (tempColor.Red != 0 || tempColor.Green != 0 || tempColor.Blue != 0)
                            renderer.Background = tempColor;
                        else
                            renderer.Background = new Gdk.Color(255, 255, 255);
                    }
                }
            }
            else
            {
                // The model entry is not a grid row, so a text renderer is blanked instead of
                // keeping the previous row's text.
                if (cell is MonoTextCellRenderer)
                {
                    (cell as MonoTextCellRenderer).Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Форматирование выводимых на экран значений
        /// </summary>
        /// <param name="dataValue"></param>
        /// <returns></returns>
        private string FormatDisplayText(object dataValue)
        {
            string strResult;
            try
            {
                // With no format and no provider, every type except DateTime uses plain ToString.
                // A DBNull value gives an empty string this way.
                if (string.IsNullOrEmpty(m_format) && m_formatInfo == null && !ReferenceEquals(dataValue.GetType(), typeof(DateTime)))
                {
                    strResult = dataValue.ToString();
                }
                else
                {
                    // Types are matched exactly, so other enums and unlisted types fall to the
                    // final ToString. A boxed nullable arrives as its underlying type.
                    if (ReferenceEquals(dataValue.GetType(), typeof(string)))
                    {
                        // String.ToString(IFormatProvider) returns the string unchanged, so
                        // strings are never reformatted.
                        if (m_formatInfo != null)
                            strResult = ((string)dataValue).ToString(m_formatInfo);
                        else
                            strResult = dataValue as string;
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Int32)))
                    {
                        // Numbers pass both format and provider, e.g. Format "N2" with the
                        // invariant culture turns 1234.5 into "1,234.50".
                        strResult = ((Int32)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(DateTime)))
                    {
                        // Dates are always formatted, even with no Format set. The short date
                        // pattern of the provider's culture, or else of the current culture, is
                        // used, so the time of day is not shown.
                        if (string.IsNullOrEmpty(m_format))
                        {
                            var culture = m_formatInfo as CultureInfo ?? CultureInfo.CurrentCulture;
                            strResult = ((DateTime)dataValue).ToString(culture.DateTimeFormat.ShortDatePattern, m_formatInfo);
                        }
                        else
                            strResult = ((DateTime)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(DayOfWeek)))
                    {
                        // Enum formatting ignores the provider, e.g. Format "D" shows Monday as
                        // "1", while an empty Format shows the name.
                        strResult = ((DayOfWeek)dataValue).ToString(m_format);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(UInt32)))
                    {
                        strResult = ((UInt32)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Int64)))
                    {
                        strResult = ((Int64)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(UInt64)))
                    {
                        strResult = ((UInt64)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Int16)))
                    {
                        strResult = ((Int16)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(UInt16)))
                    {
                        strResult = ((UInt16)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Double)))
                    {
                        strResult = ((Double)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(float)))
                    {
                        strResult = ((float)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(decimal)))
                    {
                        strResult = ((decimal)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Byte)))
                    {
                        strResult = ((Byte)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(SByte)))
                    {
                        strResult = ((SByte)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (ReferenceEquals(dataValue.GetType(), typeof(Guid)))
                    {
                        strResult = ((Guid)dataValue).ToString(m_format, m_formatInfo);
                    }
                    else if (typeof(System.Drawing.Color) == dataValue.GetType())
                    {
                        strResult = ((System.Drawing.Color)dataValue).ToString();
                    }
                    else if (typeof(bool) == dataValue.GetType())
                    {
                        // Bool.ToString ignores the provider and always gives "True" or "False".
                        strResult = ((bool)dataValue).ToString(m_formatInfo);
                    }
                    else
                    {
                        strResult = dataValue.ToString();
                    }
                }
            }
            catch (Exception)
            {
                // Any formatting failure yields null rather than an exception, so one bad value
                // cannot stop the tree view from painting.
                strResult = null;
            }

            return strResult;
        }

        /// <summary>
        /// Rebuilds this column's renderer for the current Style. The constructors call it with the
        /// Default style, and the Style setter calls it on each change.
        /// </summary>
        private void ChangeStyle()
        {
            // Removes the previous renderer and its data function from the tree view column before
            // the new one is packed.
            this.TreeViewColumn.Clear();
            switch (Style)
            {
                case MonoGridColumnStyle.Default:
                case MonoGridColumnStyle.Edit:
                case MonoGridColumnStyle.MaskEdit:
                case MonoGridColumnStyle.MaskedEdit:
                    {
                        // Text styles also handle Editing, so typing in the filter row can filter
                        // the rows while the user types.
                        CellRenderer = new MonoTextCellRenderer(this);
                        ((MonoTextCellRenderer)CellRenderer).Edited += new EventHandler<TextEditedArgs>(this.CellEditorValueEdited);
                        ((MonoTextCellRenderer)CellRenderer).Editing += new EventHandler<TextEditedArgs>(this.CellEditorValueEditing);
                    }
                    break;
                case MonoGridColumnStyle.Currency:
                case MonoGridColumnStyle.Double:
                case MonoGridColumnStyle.Integer:
                case MonoGridColumnStyle.Numeric:
                    {
                        // Numeric styles are right-aligned with Xalign 1; their edits are written
                        // back as text by CellEditorValueEdited.
                        CellRenderer = new MonoNumericRenderer(this) { Xalign = 1 };
                        ((MonoNumericRenderer)CellRenderer).Edited += new EventHandler<TextEditedArgs>(this.CellEditorValueEdited);
                    }
                    break;
                case MonoGridColumnStyle.CheckBox:
                    {
                        CellRenderer = new MonoCheckBoxRenderer();
                        ((MonoCheckBoxRenderer)CellRenderer).CheckedStateChanged += new EventHandler<CheckedStateEventArgs>(CellEditorValueEdited);
                    }
                    break;
                case MonoGridColumnStyle.DropDown:
                case MonoGridColumnStyle.DropDownList:
                case MonoGridColumnStyle.ComboBox:
                    {
                        CellRenderer = new MonoDropDownRenderer(this);
                        ((MonoDropDownRenderer)CellRenderer).Changed += new ComboSelectionChangedHandler(CellEditorValueEdited);
                    }
                    break;
                case MonoGridColumnStyle.Image:
                case MonoGridColumnStyle.ImageWithShadow:
                case MonoGridColumnStyle.ImageAlwaysMiddle:
                    {
                        // Image styles get a pixbuf renderer with no edit handler.
                        CellRenderer = new CellRendererPixbuf();
                    }
                    break;
                case MonoGridColumnStyle.Date:
                case MonoGridColumnStyle.DateWithoutDropDown:
                case MonoGridColumnStyle.DateWithSpin:
                case MonoGridColumnStyle.DateTime:
                case MonoGridColumnStyle.DateTimeWithSpin:
                case MonoGridColumnStyle.Time:
                case MonoGridColumnStyle.TimeWithSpin:
                    {
                        CellRenderer = new MonoDateTimeRenderer(this);
                        ((MonoDateTimeRenderer)CellRenderer).Changed += CellEditorValueEdited;
                    }
                    break;
                default:
                    {
                        // Styles not listed above fall back to a text renderer that commits edits
                        // but does not live-filter.
                        CellRenderer = new MonoTextCellRenderer(this);
                        ((MonoTextCellRenderer)CellRenderer).Edited += CellEditorValueEdited;

                    }
                    break;
            }
            ApplyFont(CellRenderer);
            CellRenderer.Xpad = 5;
            // Reassigning the stored activation applies its edit mode to the new renderer.
            CellActivation = m_cellActivation;
            TreeViewColumn.PackStart(CellRenderer, true);
            // Every renderer draws through CellDataFunction.
            TreeViewColumn.SetCellDataFunc(CellRenderer, CellDataFunction);

            // Text-like renderers take their background and foreground from model columns 1 and 2.
            // Checkbox renderers set their background inside CellDataFunction instead.
            if (!(CellRenderer is MonoCheckBoxRenderer))
            {
                TreeViewColumn.AddAttribute(CellRenderer, "background-gdk", 1);
                TreeViewColumn.AddAttribute(CellRenderer, "foreground-gdk", 2);
            }
        }

        /// <summary>
        /// Handler of Editing event of any treeview cell editor 
        /// </summary>
        /// <param name="sender">Handled editor</param>
        /// <param name="e">Arguments which contain edited path and editor value</param>
        void CellEditorValueEditing(object sender, EventArgs e)
        {
            try
            {
                MonoGridRow row;
                string pathString = string.Empty;
                // Each renderer type carries its path in its own event-argument type, so the
                // arguments are cast to match the sender.
                if (sender is MonoCheckBoxRenderer)
                {
                    CheckedStateEventArgs args = (CheckedStateEventArgs)e;
                    pathString = args.Path;
                    row = GetRow(pathString);
                }
                else if (sender is MonoNumericRenderer)
                {
                    TextEditedArgs args = (TextEditedArgs)e;
                    pathString = args.Path;
                    row = GetRow(pathString);
                }
                else if (sender is MonoDateTimeRenderer)
                {
                    DateTimeRendererChangedEventArgs args = (DateTimeRendererChangedEventArgs)e;
                    pathString = args.Path;
                    row = GetRow(pathString);
                }
                else if (sender is MonoDropDownRenderer)
                {
                    ComboSelectionChangedArgs args = (ComboSelectionChangedArgs)e;
                    pathString = args.Path;
                    row = GetRow(pathString);
                }
                else
                {
                    TextEditedArgs args = (TextEditedArgs)e;
                    pathString = args.Path;
                    row = GetRow(pathString);

                }

                // Only text edits of the filter row update the filter. Other rows and other
                // argument types do nothing here.
                if (row != null && row.IsFilterRow && e is TextEditedArgs)
                {
                    Header.Filter = ((TextEditedArgs)e).NewText;
                    // Refiltering rebuilds the visible rows and ends the current edit.
                    Grid.TreeModelFilter.Refilter();
                    // The last argument starts editing again on the filter cell, so the user can
                    // keep typing after each refilter.
                    Grid.TreeView.SetCursorOnCell(new TreePath(pathString), TreeViewColumn, TreeViewColumn.CellRenderers[0],
                              true);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Refilters the grid when a text edit lands in the filter row. The path must resolve to a
        /// row, because a null row throws at IsFilterRow.
        /// </summary>
        void CellEditorValueChanged(object sender, EventArgs e)
        {
            if (e is TextEditedArgs && sender is MonoTextCellRenderer)
            {
                TextEditedArgs args = (TextEditedArgs)e;
                MonoGridRow row = GetRow(args.Path);
                if (row.IsFilterRow)
                {
                    m_grid.TreeModelFilter.Refilter();
                }
            }
        }

        /// <summary>
        /// Handler of Edited event of any treeview cell editor 
        /// </summary>
        /// <param name="sender">Handled editor</param>
        /// <param name="e">Arguments which contain edited path and editor value</param>
        void CellEditorValueEdited(object sender, EventArgs e)
        {
            try
            {
                MonoGridRow row;
                if (sender is MonoCheckBoxRenderer)
                {
                    CheckedStateEventArgs args = (CheckedStateEventArgs)e;
                    row = GetRow(args.Path);
                    // The renderer holds the state of the cell drawn last: the clicked cell's own state is read first.
                    TreeIter iter;
                    Grid.TreeView.Model.GetIter(out iter, new TreePath(args.Path));
                    // Runs the data function for the clicked row so the renderer reflects that row
                    // before its state is read.
                    CellDataFunction(TreeViewColumn, (CellRenderer)sender, Grid.TreeView.Model, iter);
                    // The event arguments are rebuilt from the renderer's current state, and
                    // NewValue below is taken from them.
                    args = new CheckedStateEventArgs(((MonoCheckBoxRenderer)sender).CheckedState, args.Path);
                    if (row.IsDataRow)
                    {
                        if (Type.IsNumeric())
                        {
                            // For numeric column types the integer value of the CheckedState enum
                            // is stored.
                            row.Cells[this].Value = ((int)args.NewValue);
                        }
                        else
                            switch (Type.Name)
                            {
                                // Boolean columns store true, false or DBNull for the
                                // indeterminate state. Other non-numeric types keep their value,
                                // but the change event below still fires.
                                case "bool":
                                case "Boolean":
                                    if (args.NewValue == CheckedState.Checked)
                                        row.Cells[this].Value = true;
                                    else
                                        row.Cells[this].Value = args.NewValue == CheckedState.Unchecked ? (object)false : DBNull.Value;
                                    break;
                            }
                    }
                }
                else if (sender is MonoNumericRenderer)
                {
                    TextEditedArgs args = (TextEditedArgs)e;
                    row = GetRow(args.Path);
                    if (row.IsDataRow)
                    {
                        // The numeric renderer's text is stored as a string; no parsing happens
                        // here.
                        row.Cells[this].Value = args.NewText;
                    }
                }

                else if (sender is MonoDateTimeRenderer)
                {
                    DateTimeRendererChangedEventArgs args = (DateTimeRendererChangedEventArgs)e;
                    row = GetRow(args.Path);
                    if (row.IsDataRow)
                    {
                        // Date renderers commit their Date value directly.
                        row.Cells[this].Value = args.Date;
                    }
                }
                else if (sender is MonoDropDownRenderer)
                {
                    ComboSelectionChangedArgs args = (ComboSelectionChangedArgs)e;
                    row = GetRow(args.Path);
                    if (row.IsDataRow)
                    {
                        // Drop-down renderers store the text of the chosen entry.
                        row.Cells[this].Value = args.ActiveText;
                    }
                }
                else
                {
                    TextEditedArgs args = (TextEditedArgs)e;
                    row = GetRow(args.Path);
                    if (row.IsDataRow)
                    {
                        row.Cells[this].Value = args.NewText;
                    };
                }


                // Raised for every sender type and for non-data rows too, even when no value was
                // written. A path with no grid row makes row null and throws here, which ends in
                // the wrapping catch.
                m_grid.OnCellChange(new MonoCellEventArgs(row.Cells[this]));

            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при редактировании", ex);
            }
        }

        /// <summary>
        /// Retrieve specified row
        /// </summary>
        /// <param name="path">The string representation of the path to locate</param>
        /// <returns>An instance of requested row</returns>
        private MonoGridRow GetRow(string path)
        {
            TreeIter rowItr;
            Grid.TreeView.Model.GetIter(out rowItr, new TreePath(path));
            object value = Grid.TreeView.Model.GetValue(rowItr, 0);
            if (value != null && value is MonoGridRow)
            {
                MonoGridRow rowTemp = (MonoGridRow)value;
                return rowTemp;
            }
            else return null;

        }

        /// <summary>
        /// Adds the column to the grid's tree view and swaps GTK's default header content for
        /// Header.VBox. The column has to be appended to the view before the header widgets can be
        /// found, because GTK builds the header button when the column joins a tree view.
        /// </summary>
        protected override void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
        {
            base.OnAddedToCollection(primaryCollection);
            TreeViewColumn.SetCellDataFunc(CellRenderer, CellDataFunction);
            TreeViewColumn.AddAttribute(CellRenderer, "background-gdk", 1);
            TreeViewColumn.Resizable = true;
            TreeViewColumn.Reorderable = true;
            // This runs after the column is created, so it also lowers any minimum set earlier by
            // the Width setter.
            TreeViewColumn.MinWidth = 30;
            // The title comes from Key, which the PropertyDescriptor setter copies from the bound
            // property.
            TreeViewColumn.Title = Key;
            TreeViewColumn.Clickable = true;
            TreeViewColumn.Clicked += TreeViewColumnClicked;
            Grid.TreeView.AppendColumn(TreeViewColumn);
            // A temporary label is set as the header widget only to find GTK's header button and
            // the HBox that holds the label from it.
            TreeViewColumn.Widget = new Label("Hack");
            HBox box = TreeViewColumn.Widget.GetAncestor(HBox.GType) as HBox;
            var button = TreeViewColumn.Widget.GetAncestor(Button.GType) as Button;
            if (button != null)
            {
                // The header button never takes keyboard focus, so clicks on it do not steal focus
                // from the grid's cells.
                button.FocusOnClick = false;
                button.CanFocus = false;
                button.CanDefault = false;
                // The press handler lets clicks reach the buttons and entries inside the custom
                // header.
                button.ButtonPressEvent += HeaderPressEvent;
                button.FocusInEvent += HeaderFocusInEvent;
            }
            // The temporary label is dropped. The HBox found above is kept and reused below.
            TreeViewColumn.Widget = null;


            if (box != null)
            {
                // All children GTK placed in the header box are removed and replaced by this
                // column's own header widgets.
                foreach (Widget wc in box.AllChildren)
                {
                    box.Remove(wc);
                }

                box.Spacing = 0;
                box.PackStart(Header.VBox, true, true, 0);
                box.ShowAll();
            }
        }

        // The column's sort id in the sort model, which takes no negative id (a hash code may be one).
        private int SortId => GetHashCode() & int.MaxValue;

        /// <summary>
        /// Handles a header click. With Shift held, the column joins or reorders a multi-column
        /// sort. Without it, every other column is unsorted and this column steps through
        /// descending, ascending and unsorted. Child notifications are frozen for the whole update
        /// and thawed at the end.
        /// </summary>
        private void TreeViewColumnClicked(object sender, EventArgs e)
        {
            Grid.TreeView.FreezeChildNotify();
            if (Grid.PressedKeys != null)
                if (Grid.PressedKeys.ContainsKey(Gdk.Key.Shift_L) || Grid.PressedKeys.ContainsKey(Gdk.Key.Shift_R))
                {
                    // Example: A is sorted alone and the user Shift-clicks B. A becomes sort
                    // number 0 with its number shown, then B gets number 1.
                    MultiSorting = true;
                    var sortingColumns = ParentCollection.Cast<MonoGridColumn>().Where(column => column.TreeViewColumn.SortIndicator).ToList();

                    if (sortingColumns.Count == 1)
                    {
                        sortingColumns[0].MultiSorting = true;
                        sortingColumns[0].Header.SortBox.Index = 0;
                        sortingColumns[0].Header.SortBox.ShowIndex = true;
                    }



                    // Counts the other columns already in the multi-sort. That count is the next
                    // free sort number.
                    var i = ParentCollection.Cast<MonoGridColumn>().Count(
                            column => this != column && column.MultiSorting);
                    // The column already shows a number that is not the last one. The other
                    // columns are renumbered 0..n-1 in their current order and this one moves to
                    // the end. Example: A=0 and B=1, Shift-click on A gives B=0 and A=1.
                    if (Header.SortBox.ShowIndex && Header.SortBox.Index != i)
                    {
                        var sortedColumns =
                            ParentCollection.Cast<MonoGridColumn>().Where(
                                column => this != column && column.MultiSorting).OrderBy(
                                    column => column.Header.SortBox.Index).ToList();

                        for (var j = 0; j < sortedColumns.Count; j++)
                        {
                            sortedColumns[j].Header.SortBox.Index = j;
                        }

                        Header.SortBox.Index = sortedColumns.Count;
                    }
                    else
                    {
                        Header.SortBox.Index = i;
                        Header.SortBox.ShowIndex = true;
                    }
                }
                else
                {
                    // A plain click on a column that was part of a multi-sort resets its order and
                    // indicator, so the code below treats it as a first sort.
                    if (MultiSorting)
                    {
                        MultiSorting = false;
                        TreeViewColumn.SortOrder = SortType.Ascending;
                        TreeViewColumn.SortIndicator = false; ;
                    }
                    Header.SortBox.Index = 0;
                    Header.SortBox.ShowIndex = false;
                    // All other columns lose their sort order, indicator and sort number, so only
                    // this column can be sorted.
                    foreach (MonoGridColumn column in ParentCollection)
                    {
                        if (column != this)
                        {
                            column.MultiSorting = false;
                            column.TreeViewColumn.SortOrder = SortType.Ascending;
                            column.TreeViewColumn.SortIndicator = false;
                            column.Header.SortBox.Index = 0;
                            column.Header.SortBox.ShowIndex = false;
                        }
                    }
                }
            bool firstSort = false;
            // First click on an unsorted column: its comparer is registered under SortId and it
            // starts at Ascending, which the switch below turns into Descending.
            if (!TreeViewColumn.SortIndicator)
            {
                TreeViewColumn.SortIndicator = true;
                Grid.TreeModelSort.SetSortFunc(SortId, SortTreeFunc);
                TreeViewColumn.SortOrder = SortType.Ascending;
                firstSort = true;
            }

            switch (TreeViewColumn.SortOrder)
            {
                case SortType.Ascending:
                    {
                        if (firstSort)
                        {
                            TreeViewColumn.SortOrder = SortType.Descending;
                            if (MultiSorting)
                            {
                                // -1 is the default sort column id of a GTK sortable. Switching to
                                // it first makes the model sort again when the same id and order
                                // are set once more. The model is always sorted by the column with
                                // sort number 0; SortTreeFunc adds the other columns.
                                Grid.TreeModelSort.SetSortColumnId(-1, TreeViewColumn.SortOrder);
                                var columns = ParentCollection.Cast<MonoGridColumn>().Where(
                                        column => column.MultiSorting && column.Header.SortBox.Index == 0).ToList();

                                // At least one column with sort number 0 must take part in the
                                // multi-sort, or indexing columns[0] throws.
                                Grid.TreeModelSort.SetSortColumnId(columns[0].SortId,
                                                              columns[0].TreeViewColumn.SortOrder);
                            }
                            else
                                Grid.TreeModelSort.SetSortColumnId(SortId, TreeViewColumn.SortOrder);
                        }
                        else
                        {
                            // A second click on an ascending column ends its sort: the indicator
                            // goes off and the model returns to the default sort id -1.
                            TreeViewColumn.SortOrder = SortType.Ascending;
                            if (MultiSorting)
                            {
                                // The column leaves the multi-sort without renumbering the others.
                                // If it held sort number 0, no column matches below and the model
                                // stays on -1.
                                MultiSorting = false;
                                Grid.TreeModelSort.SetSortColumnId(-1, TreeViewColumn.SortOrder);
                                var columns = ParentCollection.Cast<MonoGridColumn>().Where(
                                        column => column.MultiSorting && column.Header.SortBox.Index == 0).ToList();
                                if (columns.Count == 1)
                                    Grid.TreeModelSort.SetSortColumnId(columns[0].SortId,
                                                              columns[0].TreeViewColumn.SortOrder);
                            }
                            else
                                Grid.TreeModelSort.SetSortColumnId(-1, TreeViewColumn.SortOrder);
                            TreeViewColumn.SortIndicator = false;
                        }
                        break;
                    }
                case SortType.Descending:
                    {
                        // Descending turns into Ascending, completing the cycle descending →
                        // ascending → unsorted.
                        TreeViewColumn.SortOrder = SortType.Ascending;
                        if (MultiSorting)
                        {
                            Grid.TreeModelSort.SetSortColumnId(-1, TreeViewColumn.SortOrder);
                            var columns = ParentCollection.Cast<MonoGridColumn>().Where(
                                    column => column.MultiSorting && column.Header.SortBox.Index == 0).ToList();

                            Grid.TreeModelSort.SetSortColumnId(columns[0].SortId,
                                                          columns[0].TreeViewColumn.SortOrder);
                        }
                        else
                            Grid.TreeModelSort.SetSortColumnId(SortId, TreeViewColumn.SortOrder);
                        break;
                    }
            }

            // Every column's header is refreshed, because a click can change the sort state of all
            // columns.
            foreach (MonoGridColumn column in ParentCollection)
            {
                column.HackHeader();
            }

            Grid.TreeView.ThawChildNotify();
        }

        /// <summary>
        /// Brings the header's sort box in line with the tree view column's sort order and
        /// indicator. TreeViewColumnClicked calls it for every column after each click.
        /// </summary>
        private void HackHeader()
        {
            Widget widget = Header.VBox.GetAncestor(HBox.GType);
            // When the header's HBox holds a second child beside Header.VBox, that child is
            // removed so only the custom header remains.
            if ((widget != null) && (((HBox)widget).Children.Length == 2))
            {
                var hbox = (HBox)widget;
                hbox.Remove(hbox.Children[1]);
            }
            Header.SortBox.SortOrder = TreeViewColumn.SortOrder;
            if (TreeViewColumn.SortIndicator)
            {
                Header.SortBox.NoShowAll = false;
                Header.SortBox.ShowAll();
            }
            else
            {
                Header.SortBox.HideAll();
                // NoShowAll is set after hiding so a later ShowAll on the header keeps the box
                // hidden until sorting resumes.
                Header.SortBox.NoShowAll = true;
            }
        }

        /// <summary>
        /// Comparer for the sort model, registered under this column's hash code as sort id. Only
        /// data-vs-data or group-vs-group pairs are compared; any other pair is reported equal, so
        /// filter and summary rows keep their relative order. Any exception, such as a null or
        /// non-IComparable value, yields 0 rather than aborting the sort.
        /// </summary>
        private int SortTreeFunc(TreeModel model, TreeIter a, TreeIter b)
        {
            try
            {
                var rowA = (MonoGridRow)model.GetValue(a, 0);
                var rowB = (MonoGridRow)model.GetValue(b, 0);
                if (rowA != null && rowB != null)
                {
                    if (((rowA.IsDataRow) && (rowB.IsDataRow)) || ((rowA.IsGroupByRow) && (rowB.IsGroupByRow)))
                    {
                        if (MultiSorting)
                        {
                            var columns = ParentCollection.Cast<MonoGridColumn>().Where(column => column.MultiSorting).
                                    OrderBy(column => column.Header.SortBox.Index).ToList();

                            for (int i = 0; i < columns.Count; i++)
                            {

                                object valueA = rowA.Cells[columns[i]].Value;
                                object valueB = rowB.Cells[columns[i]].Value;
                                // A column whose order differs from the first column's compares in
                                // reverse. The model applies the first column's order to the whole
                                // result, so each column ends up in its own direction. Example: A
                                // ascending and B descending; rows that tie on A are then ordered
                                // by B descending.
                                int valueComprassion = columns[i].TreeViewColumn.SortOrder != columns[0].TreeViewColumn.SortOrder
                                                             ? ((IComparable)valueB).CompareTo(valueA)
                                                             : ((IComparable)valueA).CompareTo(valueB);

                                // The first column that differs decides; rows equal on all sorted
                                // columns compare as 0.
                                if (valueComprassion != 0)
                                {
                                    return valueComprassion;
                                }
                            }
                        }
                        else
                        {
                            // In single-column sorting only this column's values are compared, and
                            // the sort model applies its own direction.
                            var valueA = rowA.Cells[this].Value;
                            var valueB = rowB.Cells[this].Value;
                            var comparison = ((IComparable)valueA).CompareTo(valueB);
                            return comparison;
                        }
                    }

                    // Rows of different kinds compare equal.
                    return 0;
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Connected before the default handler, so focusability is switched off again if the
        /// header button still gains focus.
        /// </summary>
        [GLib.ConnectBefore]
        private void HeaderFocusInEvent(object headerButton, FocusInEventArgs args)
        {
            var button = (Button)headerButton;
            if (button.HasFocus)
            {
                button.CanFocus = false;
                button.FocusOnClick = false;
            }
        }

        /// <summary>
        /// Connected before the default handler. A right click raises the grid's ColumnSelected
        /// event. Other clicks are hit-tested against the custom header's buttons and entries,
        /// because the header button receives the press first.
        /// </summary>
        [GLib.ConnectBefore]
        private void HeaderPressEvent(object headerButton, ButtonPressEventArgs args)
        {
            if (args.Event.Button == 3)
            {
                Grid.OnColumnSelected(new MonoColumnEventArgs(this));
            }
            else
            {
                var button1 = headerButton as Button;
                if (button1 != null)
                {
                    // The press position is moved into the coordinate space of the header's child
                    // allocations by adding the button's allocation origin. Example: a button at X
                    // = 100 clicked at 12 gives x = 112.
                    Rectangle allocationTreeViewColumn = button1.Allocation;
                    Int32 x = allocationTreeViewColumn.X + Convert.ToInt32(args.Event.X);
                    Int32 y = allocationTreeViewColumn.Y + Convert.ToInt32(args.Event.Y);
                    // Only buttons and entries inside HBoxes that are direct children of
                    // Header.VBox are tested. Edges count as inside on both sides.
                    Widget[] objs = Header.VBox.Children;
                    foreach (Widget obj in objs)
                    {
                        if (obj is HBox)
                        {
                            var box = (HBox)obj;
                            foreach (object childObj in box.AllChildren)
                            {
                                if (childObj is Button)
                                {
                                    var btn = (Button)childObj;
                                    Rectangle childButtonAlloc = btn.Allocation;
                                    if (x >= childButtonAlloc.X && x <= childButtonAlloc.X + childButtonAlloc.Width &&
                                        y >= childButtonAlloc.Y && y <= childButtonAlloc.Y + childButtonAlloc.Height)
                                    {
                                        // Marking the event handled stops GTK's own header click,
                                        // so pressing an inner button does not also sort the
                                        // column.
                                        args.RetVal = true;
                                        // A button whose data entry under TagSerializationName
                                        // reads "Autosum" switches its relief between None and
                                        // Normal on each press, so it looks toggled.
                                        if (btn.Data[TagSerializationName] != null &&
                                            (btn.Data[TagSerializationName].ToString() == "Autosum"))
                                            btn.Relief = (btn.Relief != ReliefStyle.None)
                                                             ? ReliefStyle.None
                                                             : ReliefStyle.Normal;

                                        btn.Click();
                                    }
                                }
                                else if (childObj is Entry)
                                {
                                    var ent = (Entry)childObj;
                                    Rectangle childEntryAlloc = ent.Allocation;
                                    if (x >= childEntryAlloc.X && x <= childEntryAlloc.X + childEntryAlloc.Width &&
                                        y >= childEntryAlloc.Y && y <= childEntryAlloc.Y + childEntryAlloc.Height)
                                    {
                                        args.RetVal = true;
                                        // The entry gets focus, and the press event is then
                                        // emitted again on the HBox that contains it.
                                        ent.GrabFocus();
                                        GLib.Signal.Emit(obj, "button-press-event", args);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base class removes the column from the collection, its tree view column is
        /// taken out of the grid's view.
        /// </summary>
        protected override void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
        {
            base.OnRemovedFromCollection(primaryCollection);
            Grid.TreeView.RemoveColumn(TreeViewColumn);
        }

        /// <summary>
        /// Called by both constructors before ChangeStyle. Its body is empty, so calling it changes
        /// no state.
        /// </summary>
        public void Reset()
        {

        }
        #endregion
    }
    #endregion
}
