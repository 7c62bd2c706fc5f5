/*
 * A GTK# grid control built on one CustomTreeView whose model chain is TreeStore, then
 * TreeModelFilter, then TreeModelSort, with each row object kept in store column 0. Setting
 * DataSource (with DataMember set first) resolves a list, builds one grid column per item property
 * and one MonoGridRow per item, then rebuilds the model chain; ListChanged from a bound
 * IBindingList keeps the rows in step afterwards. Mouse, key and selection handlers track the
 * active row and cell, open editors and raise events kept in a keyed handler dictionary. Group
 * buttons regroup rows under group-by parent rows, and a filter row drives FilterFunction.
 * ActivateCell and grouping need DataBind to have built the store and models first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Gdk;
using GLib;
using Gtk;
using Key = Gdk.Key;
using Application = Gtk.Application;

using Container = Gtk.Container;
using Rectangle = Gdk.Rectangle;
using Type = System.Type;
using Color = Gdk.Color;
using Image = Gtk.Image;
using Font = System.Drawing.Font;

using Allabex.Core.MonoControls.Grid.Forms;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Shared;

using Pango;
using HtmlRenderer;
using WrapMode = Pango.WrapMode;

namespace Allabex.Core.MonoControls.Grid
{
	public class MonoGridControl : MonoControl, ISupportInitialize
	{
		/// <summary>
		/// Each static object is the key its event's handlers are stored under in EventsOptimized;
		/// the add, remove and On methods all look handlers up by the same key reference.
		/// </summary>
		private static readonly object EVENT_MOUSEENTERCELL = new object();
		private static readonly object EVENT_AFTERCELLACTIVATE = new object();
		private static readonly object EVENT_AFTERROWACTIVATE = new object();
		private static readonly object EVENT_DOUBLECLICKROW = new object();
		private static readonly object EVENT_AFTERROWDELETED = new object();
		private static readonly object EVENT_AFTERROWADDED = new object();
		private static readonly object EVENT_CELLCHANGE = new object();
		private static readonly object EVENT_AFTERENTEREDITMODE = new object();
		private static readonly object EVENT_AFTEREXITEDITMODE = new object();
		private static readonly object EVENT_DATASOURCECHANGED = new object();
		private static readonly object EVENT_COLUMNSELECTED = new object();

		/// <summary>
		/// Marker the special column draws beside the active row, loaded from an embedded resource
		/// for each grid instance.
		/// </summary>
		private Pixbuf m_selectorCurrent = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.selector_current.png");

		internal const int OptimalQuickRowCount = 1000;

		/// <summary>
		/// The view shows TreeModelSort, so paths it reports are sort paths, while each
		/// MonoGridRow's Iter belongs to TreeStore; ActivateCell converts between the two through
		/// TreeModelFilter.
		/// </summary>
		internal readonly CustomTreeView TreeView;
		internal ScrolledWindow ScrolledWindow;
		internal EventBox EmptyPanel;
		/// <summary>
		/// Built in DataBind with three columns, a MonoGridRow and two Gdk.Color values; every
		/// handler here reads only column 0.
		/// </summary>
		internal TreeStore TreeStore;
		/// <summary>
		/// Created by DataBind when AllowRowFiltering is on; FilterRowIter is its store iter, which
		/// the AllowRowFiltering setter uses to remove it again.
		/// </summary>
		internal MonoGridRow FilterRow;
		internal TreeIter FilterRowIter;
		internal TreeModelFilter TreeModelFilter;
		internal TreeModelSort TreeModelSort;

		private MonoColumnsCollection m_columns;
		private MonoRowsCollection m_rows;

		/// <summary>
		/// Created on first access; the SubObjectPropChanged handler is attached only at that
		/// moment, so it is hooked once.
		/// </summary>
		public MonoColumnsCollection Columns
		{
			get
			{
				if (m_columns == null)
				{
					m_columns = new MonoColumnsCollection(this);
					m_columns.SubObjectPropChanged += SubObjectPropChangeHandler;
				}

				return m_columns;
			}
		}

		public MonoRowsCollection Rows
		{
			get { return m_rows ?? (m_rows = new MonoRowsCollection(this, null)); }
		}

		internal TreeViewColumn SpecialColumn;
		private MonoFormColumnChooser m_formColumnChooser;
		/// <summary>
		/// Created on first use and then reused; SpecialColumnPressEvent moves it below the special
		/// column's header and shows it.
		/// </summary>
		internal MonoFormColumnChooser ColumnChooser
		{
			get { return m_formColumnChooser ?? (m_formColumnChooser = new MonoFormColumnChooser(this, true, "Видимые колонки")); }
		}

		private MonoFormGroupByColumn m_formGroupByColumn;
		/// <summary>
		/// Created on first use, and GroupButtonAdded is attached only then, so a selected column
		/// is handled once per selection.
		/// </summary>
		internal MonoFormGroupByColumn ColumnGroupDialog
		{
			get
			{
				if (m_formGroupByColumn == null)
				{
					m_formGroupByColumn = new MonoFormGroupByColumn(this);
					m_formGroupByColumn.ButtonSelected += GroupButtonAdded;
					return m_formGroupByColumn;
				}

				return m_formGroupByColumn;
			}
		}

		private Image m_columnChooserButton;
		internal Image ColumnChooserButton
		{
			get
			{
				return m_columnChooserButton ?? (m_columnChooserButton = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.column_chooser.png")));
			}
		}

		private Pixbuf m_clearFilterButton;
		internal Pixbuf ClearFilterButton
		{
			get
			{
				return m_clearFilterButton ?? (m_clearFilterButton = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.delfilter.png"));
			}
		}


		/// <summary>
		/// Stacks the groups panel, the scrolled tree view and a hidden empty-text panel in one
		/// VBox, then puts a column-chooser icon into the header of a leading special column.
		/// </summary>
		public MonoGridControl()
		{
			var mainVBox = new VBox();

			m_groupPanel = new MonoGroupsPanel();
			m_groupPanel.ButtonAutosizeClicked += ButtonAutosizeClicked;
			m_groupPanel.ButtonGroupClicked += ButtonGroupClicked;

			var treeView = new CustomTreeView(this) { HeadersVisible = true, RulesHint = true };
			TreeView = treeView;
			TreeView.ButtonPressEvent += TreeViewButtonPressEvent;
			TreeView.RowActivated += TreeViewRowActivated;
			TreeView.CursorChanged += TreeViewCursorChanged;
			TreeView.MoveCursor += TreeViewMoveCursor;
			TreeView.SelectCursorRow += TreeViewSelectCursorRow;
			TreeView.Selection.Changed += TreeViewSelectionChanged;
			TreeView.HasTooltip = true;
			TreeView.QueryTooltip += TreeViewQueryTooltip;

			mainVBox.PackStart(m_groupPanel, false, true, 0);

			var imageCell = new CellRendererPixbuf { CellBackgroundGdk = new Color(213, 228, 242), Xalign = 0.5f, Yalign = 0.5f };

			// Appended before any grid column, so it is the leftmost column; it shows row markers
			// and its header opens the column chooser.
			SpecialColumn = new TreeViewColumn { Alignment = 0f, Resizable = false, Reorderable = false, Clickable = true };
			SpecialColumn.PackStart(imageCell, true);
			// A placeholder header widget makes GTK build the header's button and box around it,
			// so GetAncestor can reach them from the label.
			SpecialColumn.Widget = new Label { Text = "Hack" };
			SpecialColumn.SetCellDataFunc(imageCell, SpecialColumnCellDataFunction);
			TreeView.AppendColumn(SpecialColumn);

			var space = SpecialColumn.Widget.GetAncestor(HBox.GType) as HBox;
			var sbutton = SpecialColumn.Widget.GetAncestor(Button.GType) as Button;
			if (sbutton != null)
			{
				sbutton.CanFocus = false;
				sbutton.ButtonPressEvent += SpecialColumnPressEvent;
			}

			// With the ancestors found the placeholder is dropped, and the header box's children
			// are replaced by the column-chooser image.
			SpecialColumn.Widget = null;

			if (space != null)
			{
				foreach (Widget widget in space.AllChildren)
					space.Remove(widget);

				VBox contentWraper = new VBox() { Spacing = 0, BorderWidth = 0 }, content = contentWraper;
				content.PackStart(ColumnChooserButton, true, true, 0);
				space.Spacing = 0;

				space.PackStart(content, true, true, 0);
				space.ShowAll();
			}
			ScrolledWindow = new ScrolledWindow { TreeView };
			ScrolledWindow.ShadowType = ShadowType.In;
			mainVBox.PackStart(ScrolledWindow, true, true, 0);

			//would be coolier to use gtk ListStatus, but this isn't available straight away
			EmptyPanel = new EventBox { NoShowAll = true, Visible = false };
			EmptyPanel.ModifyBase(StateType.Normal, new Color(255, 255, 255));
			mainVBox.PackStart(EmptyPanel, true, true, 0);
			Add(mainVBox);

			// The rc style is bound to the GtkTreeView class, so it applies to tree views in
			// general rather than to this grid's view alone.
			Rc.ParseString("style \"GridStyle\"\n" +
							   "{\n" +
							   " GtkTreeView::horizontal-separator = 0\n" +
								 " GtkTreeView::vertical-separator = 1\n" +
								 " GtkTreeView::odd_row_color = \"#FFFFFF\"\n" +
								 " GtkTreeView::even_row_color = \"#F5F5F5\"\n" +
							   "}\n\n" +
							   "class \"GtkTreeView\" style \"GridStyle\"\n");

			// Selected and Active share one base color, so a selected row looks the same whether
			// or not the view has focus.
			TreeView.ModifyBase(StateType.Selected, new Color(254, 219, 116));
			TreeView.ModifyBase(StateType.Active, new Color(254, 219, 116));
			TreeView.ModifyText(StateType.Selected, new Color(0, 0, 0));

			TreeView.KeyPressEvent += MonoGridKeyPressEvent;
			TreeView.KeyReleaseEvent += MonoGridKeyReleaseEvent;
		}

		private readonly MonoGroupsPanel m_groupPanel;
		private MonoGridRow m_activeRow;
		private MonoGridCell m_activeCell;

		/// <summary>
		/// Besides storing the row, moves the view's cursor to its first cell through ActivateCell
		/// without editing; any exception from that, such as one raised before DataBind has built
		/// the models, is ignored. Setting null only clears the field.
		/// </summary>
		public MonoGridRow ActiveRow
		{
			get { return m_activeRow; }
			set
			{
				m_activeRow = value;
				if (m_activeRow != null)
				{
					try
					{
						ActivateCell(m_activeRow.Cells[0], false);
					}
					catch (Exception){}
				}
			}
		}

		/// <summary>
		/// Stores the cell only: the view's cursor does not move and no event is raised, unlike
		/// ActivateCell.
		/// </summary>
		public MonoGridCell ActiveCell
		{
			get { return m_activeCell; }
			set { m_activeCell = value; }
		}

		public MonoGroupsPanel GroupsPanel
		{
			get { return m_groupPanel; }
		}

		private Font m_font;
		/// <summary>
		/// The getter creates an 8-point Arial font on first use; the setter applies a new font to
		/// the columns only when it differs from the stored one.
		/// </summary>
		public override Font Font
		{
			get
			{
				return m_font ?? (m_font = new Font("Arial",8f, FontStyle.Regular, GraphicsUnit.Point, 0xcc));
			}
			set {
				if(m_font != value)
				{
					m_font = value;
					ApplyFont();
				}
			}
		}

		/// <summary>
		/// Pushes Font to every column header and, when a column's first renderer is a
		/// MonoTextCellRenderer, to its size, family and height. DataBind calls it last so columns
		/// created by binding get the font too.
		/// </summary>
		private void ApplyFont()
		{
			if (Font != null
				&& Columns.Count > 0)
			{
				foreach (var column in Columns)
				{
					column.Header.Font = Font;
					var text = column.TreeViewColumn.CellRenderers[0] as MonoTextCellRenderer;
					if (text != null)
					{
						text.SizePoints = this.Font.SizeInPoints;
						text.Family = Font.Name;
						text.Height = Font.Height;
					}
				}			
			}
		}

		/// <summary>
		/// Toggling adds the stored FilterRow to the store or removes it by FilterRowIter, but only
		/// once a store exists; before DataBind only the flag and the headers' filter boxes change.
		/// </summary>
		private bool m_allowRowFiltering;
		[DefaultValue(false)]
		public bool AllowRowFiltering
		{
			get { return m_allowRowFiltering; }
			set
			{
				if (value != m_allowRowFiltering)
				{
					m_allowRowFiltering = value;

					// Add or remove a filtering row
					if (value)
					{
						if (TreeStore != null)
							FilterRowIter = TreeStore.AppendValues(FilterRow);
					}
					else
					{
						if (TreeStore != null)
							TreeStore.Remove(ref FilterRowIter);
					}

					// Update column headers
					foreach (var column in Columns)
					{
						column.Header.ShowFilter = value;
					}
				}
			}
		}

		/// <summary>
		/// Every event below stores its handlers in EventsOptimized under its own key instead of a
		/// delegate field.
		/// </summary>
		public event MonoColumnEventHandler ColumnSelected
		{
			add { EventsOptimized.AddHandler(EVENT_COLUMNSELECTED, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_COLUMNSELECTED, value); }
		}
	

		public event EventHandler DataSourceChanged
		{
			add { EventsOptimized.AddHandler(EVENT_DATASOURCECHANGED, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_DATASOURCECHANGED, value); }
		}


		public event EventHandler AfterEnterEditMode
		{
			add { EventsOptimized.AddHandler(EVENT_AFTERENTEREDITMODE, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTERENTEREDITMODE, value); }
		}

		public event EventHandler AfterExitEditMode
		{
			add { EventsOptimized.AddHandler(EVENT_AFTEREXITEDITMODE, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTEREXITEDITMODE, value); }
		}

		public event MonoCellEventHandler CellChange
		{
			add { EventsOptimized.AddHandler(EVENT_CELLCHANGE, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_CELLCHANGE, value); }
		}

		public event MonoRowEventHandler AfterRowAdded
		{
			add { EventsOptimized.AddHandler(EVENT_AFTERROWADDED, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTERROWADDED, value); }
		}

		public event EventHandler AfterRowDeleted
		{
			add { EventsOptimized.AddHandler(EVENT_AFTERROWDELETED, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTERROWDELETED, value); }
		}

		public event EventHandler AfterCellActivate
		{
			add { EventsOptimized.AddHandler(EVENT_AFTERCELLACTIVATE, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTERCELLACTIVATE, value); }
		}

		public event MouseEnterCellEventHandler MouseEnterCell
		{
			add { EventsOptimized.AddHandler(EVENT_MOUSEENTERCELL, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_MOUSEENTERCELL, value); }
		}

		public event EventHandler AfterRowActivate
		{
			add { EventsOptimized.AddHandler(EVENT_AFTERROWACTIVATE, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_AFTERROWACTIVATE, value); }
		}

		public event MonoDoubleClickRowEventHandler DoubleClickRow
		{
			add { EventsOptimized.AddHandler(EVENT_DOUBLECLICKROW, value); }
			remove { EventsOptimized.RemoveHandler(EVENT_DOUBLECLICKROW, value); }
		}

		/// <summary>
		/// Created on first access, whether by subscribing or by raising an event.
		/// </summary>
		protected Allabex.Core.MonoControls.Shared.EventHandlerDictionary EventsOptimized
		{
			get
			{
				if (m_eventsOptimized == null)
					m_eventsOptimized = new Allabex.Core.MonoControls.Shared.EventHandlerDictionary(8);

				return m_eventsOptimized;
			}
		}

		/// <summary>
		/// Each On method fetches the delegate by key, casts it to the event's handler type and
		/// calls it only when a handler is registered.
		/// </summary>
		protected virtual void OnDataSourceChanged(EventArgs args)
		{
			var eh = (EventHandler)EventsOptimized[EVENT_DATASOURCECHANGED];
			if (eh != null) eh(this, args);
		}

		protected virtual void OnAfterRowAdded(MonoRowEventArgs args)
		{
			var eh = (MonoRowEventHandler)EventsOptimized[EVENT_AFTERROWADDED];
			if (eh != null) eh(this, args);
		}
		protected virtual void OnAfterRowDeleted()
		{
			var eh = (EventHandler)EventsOptimized[EVENT_AFTERROWDELETED];
			if (eh != null) eh(this, new EventArgs());
		}

		protected internal void OnColumnSelected(MonoColumnEventArgs args)
		{
			var eh = (MonoColumnEventHandler)EventsOptimized[EVENT_COLUMNSELECTED];
			if (eh != null) eh(this, args);
		}
		protected virtual void OnAfterCellActivate()
		{
			var eh = (EventHandler)EventsOptimized[EVENT_AFTERCELLACTIVATE];
			if (eh != null) eh(this, new EventArgs());
		}

		protected virtual void OnMouseEnterCell(MouseEnterCellEventArgs args)
		{
			var eh = (MouseEnterCellEventHandler)EventsOptimized[EVENT_MOUSEENTERCELL];
			if (eh != null) eh(this, args);
		}

		internal void OnAfterEnterEditMode()
		{
			var eh = (EventHandler)EventsOptimized[EVENT_AFTERENTEREDITMODE];
			if (eh != null) eh(this, new EventArgs());
		}
		internal void OnAfterExitEditMode()
		{
			var eh = (EventHandler)EventsOptimized[EVENT_AFTEREXITEDITMODE];
			if (eh != null) eh(this, new EventArgs());
		}

		protected virtual void OnAfterRowActivate()
		{
			var eh = (EventHandler)EventsOptimized[EVENT_AFTERROWACTIVATE];
			if (eh != null) eh(this, new EventArgs());
		}

		internal void OnCellChange(MonoCellEventArgs args)
		{
			var eh = (MonoCellEventHandler)EventsOptimized[EVENT_CELLCHANGE];
			if (eh != null) eh(this, args);
		}

		protected virtual void OnDoubleClickRow(MonoDoubleClickRowEventArgs e)
		{
			var eh = (MonoDoubleClickRowEventHandler)EventsOptimized[EVENT_DOUBLECLICKROW];
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// GTK calls this for each row it draws with one shared renderer, so every case must set
		/// Pixbuf: the filter row gets the clear-filter icon, the active row the marker and any
		/// other row none, or an icon would carry over to following rows.
		/// </summary>
		private void SpecialColumnCellDataFunction(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var obj = model.GetValue(iter, 0);
			if (obj is MonoGridRow)
			{
				var pixbuf = (CellRendererPixbuf)cell;
				var row = (MonoGridRow)obj;
					
				if (row.IsFilterRow)
				{
					pixbuf.Pixbuf = ClearFilterButton;
				}
				else if (ActiveRow == row)
				{
					pixbuf.Pixbuf = m_selectorCurrent;
				}
				else
				{
					// clears the pixbuf set for the active row by the branch above
					pixbuf.Pixbuf = null;
				}
			}
		}

		/// <summary>
		/// For a data row under a grid column (TreeViewColumnEx, so not the special column) raises
		/// MouseEnterCell; if a handler set TooltipText it becomes a word-wrapped label, and RetVal
		/// true asks GTK to show it. Any exception is caught and its text discarded, so no tooltip
		/// shows.
		/// </summary>
		private void TreeViewQueryTooltip(object o, QueryTooltipArgs args)
		{
			try
			{
				TreePath path;
				TreeViewColumn column;
				TreeView.GetPathAtPos(args.X, args.Y, out path, out column);
				if (column is TreeViewColumnEx
					&& path != null)
				{
					TreeIter iter;
					TreeView.Model.GetIter(out iter, path);
					var objRow = TreeView.Model.GetValue(iter, 0);
					if (objRow is MonoGridRow)
					{
						var row = (MonoGridRow)objRow;
						if (row.IsDataRow)
						{
							MonoGridColumn gridColumn = ((TreeViewColumnEx)column).GridColumn;
							MouseEnterCellEventArgs e = new MouseEnterCellEventArgs(args.X, args.Y, row.Cells[gridColumn]);
							OnMouseEnterCell(e);

							if(!string.IsNullOrEmpty(e.TooltipText))
							{
								args.Tooltip.Custom = new Label(e.TooltipText) { LineWrapMode = WrapMode.Word, LineWrap = true };
								args.RetVal = true;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				ex.ToString();
			}
		}

		/// <summary>
		/// Runs before default handlers; TreeIter.Zero means nothing is selected. Only the active
		/// row changes and AfterRowActivate is raised; the active cell stays. Exceptions, such as a
		/// failed cast of column 0, are ignored.
		/// </summary>
		[ConnectBefore]
		private void TreeViewSelectionChanged(object sender, EventArgs e)
		{
			try
			{
				TreeSelection rows = (TreeSelection)sender;

				TreeIter selectedIter;
				rows.GetSelected(out selectedIter);
				if (!selectedIter.Equals(TreeIter.Zero))
				{
					MonoGridRow row = (MonoGridRow)rows.TreeView.Model.GetValue(selectedIter, 0);
					if (row != null)
					{
						m_activeRow = row;
						OnAfterRowActivate();
					}
				}		
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Swaps the tree for the empty panel with a red bracketed message, using a default text
		/// when none is given; the size of 16384 is in Pango units of 1/1024 point, so 16 pt.
		/// </summary>
		public void ShowNullText(string text)
		{
			ScrolledWindow.NoShowAll = true;
			ScrolledWindow.Visible = false;
			text = !string.IsNullOrEmpty(text) ? text : "Нет записей";
			EmptyPanel.Add(new Label { Visible = true, UseMarkup = true, Markup = "<span color='red' size='16384'>[" + text + "]</span>" });
			EmptyPanel.NoShowAll = false;
			EmptyPanel.Visible = true;
		}

		/// <summary>
		/// Reverses ShowNullText's visibility switch; NoShowAll is set to match so a later ShowAll
		/// keeps the same panel hidden.
		/// </summary>
		public void HideNullText()
		{
			EmptyPanel.NoShowAll = true;
			EmptyPanel.Visible = false;
			ScrolledWindow.NoShowAll = false;
			ScrolledWindow.Visible = true;
		}

		/// <summary>
		/// Handles the view's keyboard start-editing: the selected row and cursor column become the
		/// active row and cell, and for an editable text column a dropdown gets its entries from
		/// the cell's ValueList, else the column's, else just the cell's current text.
		/// </summary>
		private void TreeViewSelectCursorRow(object o, SelectCursorRowArgs args)
		{
			if (args.StartEditing)
			{
				TreeIter currentRowIterator;
				TreeModel model;
				TreeView.Selection.GetSelected(out model, out currentRowIterator);

				TreeViewColumn walrusColumn;
				TreePath path;
				TreeView.GetCursor(out path, out walrusColumn);

				MonoGridRow activeRow = model.GetValue(currentRowIterator, 0) as MonoGridRow;
				m_activeRow = activeRow;

				// The cursor's TreeViewColumn is matched back to its grid column by reference.
				MonoGridColumn column = Columns.Cast<MonoGridColumn>().FirstOrDefault(col => col.TreeViewColumn == walrusColumn);

				if (activeRow != null) m_activeCell = activeRow.Cells[column];

				if (walrusColumn.CellRenderers[0] is MonoTextCellRenderer && column.CellActivation == MonoActivation.AllowEdit)
				{
					// If it is a dropdown renderer then set dropdown entries
					if (walrusColumn.CellRenderers[0] is MonoDropDownRenderer)
					{
						var combo = (MonoDropDownRenderer)walrusColumn.CellRenderers[0];
						if (m_activeCell.ValueList != null)
						{
							combo.Values = m_activeCell.ValueList.ToArray();
						}
						else if(column.ValueList != null)
						{							  
							combo.Values = column.ValueList.ToArray();
						}
						else
						{
							combo.Values = new[] { m_activeCell.Text };
						}
					}

					OnAfterEnterEditMode();
				}
			}
		}

		private void TreeViewMoveCursor(object o, MoveCursorArgs args)
		{
		}

		private void TreeViewCursorChanged(object sender, EventArgs e)
		{
		}

		private void TreeViewRowActivated(object o, RowActivatedArgs args)
		{
		}

		/// <summary>
		/// Runs before the view's own handling so the active row and cell are set first. Any row
		/// under the pointer becomes active; data rows activate the clicked cell, raise
		/// DoubleClickRow on a double press and open editable text cells; without a grid column, as
		/// on the special column, the area reported is the row selector.
		/// </summary>
		[ConnectBefore]
		private void TreeViewButtonPressEvent(object sender, ButtonPressEventArgs args)
		{
			var treeView = (TreeView)sender;

			TreePath path; TreeViewColumn column;
			treeView.GetPathAtPos((int)args.Event.X, (int)args.Event.Y, out path, out column);
			if (path != null)
			{
				TreeIter iter;
				treeView.Model.GetIter(out iter, path);
				var value = treeView.Model.GetValue(iter, 0);
				if (value is MonoGridRow)
				{
					MonoGridRow row = (MonoGridRow)value;
					m_activeRow = row;
					OnAfterRowActivate();

					if (row.IsDataRow)
					{
						var c = Columns.Cast<MonoGridColumn>().FirstOrDefault(col => col.TreeViewColumn == column);

						if (c != null)
						{
							MonoGridCell cell = row.Cells[c];
							m_activeCell = cell;
							OnAfterCellActivate();

							// GTK sends TwoButtonPress after the second press of a double click,
							// so the single-press steps above have already run for it.
							if (args.Event.Type == EventType.TwoButtonPress)
							{
								OnDoubleClickRow(new MonoDoubleClickRowEventArgs(m_activeRow, MonoRowArea.Cell));
							}

							if (column.CellRenderers[0] is MonoTextCellRenderer && c.CellActivation == MonoActivation.AllowEdit)
							{
								// If it is a dropdown renderer then set dropdown entries
								if (column.CellRenderers[0] is MonoDropDownRenderer)
								{
									var combo = (MonoDropDownRenderer)column.CellRenderers[0];
									if (m_activeCell.ValueList != null)
									{
										combo.Values = m_activeCell.ValueList.ToArray();
									}
									else if (c.ValueList != null)
									{
										combo.Values = c.ValueList.ToArray();
									}
									else
									{
										combo.Values = new[] { m_activeCell.Text };
									}
								}
								// The cursor is set with editing on; dropdown Values must be
								// filled before this, as the editor is created here.
								treeView.SetCursorOnCell(path, column, column.CellRenderers[0], true);
								OnAfterEnterEditMode();
							}
						}
						else
						{
							if (args.Event.Type == EventType.TwoButtonPress)
							{
								OnDoubleClickRow(new MonoDoubleClickRowEventArgs(m_activeRow, MonoRowArea.RowSelectorArea));
							}
						}
					}
					else if (row.IsGroupByRow)
					{
						if (args.Event.Type == EventType.TwoButtonPress)
						{
							OnDoubleClickRow(new MonoDoubleClickRowEventArgs(m_activeRow, MonoRowArea.GroupByRowArea));
						}
					}
					else if (row.IsFilterRow)
					{
						treeView.SetCursorOnCell(path, column, column.CellRenderers[0], true);
						args.RetVal = true;
					}
				}		
			}
		}

		private bool TreeViewSelectFunction(TreeSelection selection, TreeModel model, TreePath path, bool path_currently_selected)
		{
			return true;
		}

		/// <summary>
		/// Requires DataBind to have built TreeModelFilter and TreeModelSort and the row to be
		/// visible through the filter. AfterEnterEditMode is raised whether or not enterEditMode
		/// asks for editing, so setting ActiveRow raises it too.
		/// </summary>
		public void ActivateCell(MonoGridCell gridCell, bool enterEditMode)
		{
			try
			{
				CustomTreeView view = gridCell.Row.Control.TreeView;
				TreeViewColumn viewColumn = gridCell.Column.TreeViewColumn;
				CellRenderer cellRenderer = viewColumn.CellRenderers[0];
				// The row's Iter is a store iter: it is taken through the filter and the sort model the
				// view shows. Any failure is rethrown wrapped with a message.
				TreePath path = TreeModelSort.GetPath(TreeModelSort.ConvertChildIterToIter(TreeModelFilter.ConvertChildIterToIter(gridCell.Row.Iter)));

				if (path != null)
				{
					m_activeRow = gridCell.Row;
					m_activeCell = gridCell;
					view.SetCursorOnCell(path, viewColumn, cellRenderer, enterEditMode);
					OnAfterEnterEditMode();
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Невозможно перевести ячейку в режим редактирования", ex);
			}
		}

		private Allabex.Core.MonoControls.Shared.EventHandlerDictionary m_eventsOptimized;

		/// <summary>
		/// Keys currently held, each mapped to itself; a key auto-repeating while held is added
		/// once, and release removes it.
		/// </summary>
		internal Dictionary<Key, Key> PressedKeys;
		[ConnectBefore]
		void MonoGridKeyPressEvent(object o, KeyPressEventArgs args)
		{
			Key keyPressed = args.Event.Key;
			if (PressedKeys == null)
			    PressedKeys = new Dictionary<Key, Key> { { keyPressed, keyPressed } };
			else
			{
				if (!PressedKeys.ContainsKey(keyPressed)) PressedKeys.Add(keyPressed, keyPressed);
			}
			// KeyDown comes from here, as the tree's does: a key reaching the grid's box is swallowed there as no
			// input key; a handled key is not left to the tree view.
			var keyArgs = new MonoKeyEventArgs(MonoKeysConverter.FromGdk(args.Event), args.Event.State);
			OnKeyDown(keyArgs);
			if (keyArgs.Handled)
				args.RetVal = true;
			// The tree view takes Enter itself (it activates the row), so the grid's KeyPress gets it here.
			if (keyPressed == Key.Return || keyPressed == Key.KP_Enter)
				OnKeyPress(new MonoKeyPressEventArgs('\r'));
		}

		[ConnectBefore]
		void MonoGridKeyReleaseEvent(object o, KeyReleaseEventArgs args)
		{
			Key keyReleased = args.Event.Key;
			if (PressedKeys != null && PressedKeys.ContainsKey(keyReleased))  PressedKeys.Remove(keyReleased);
		}

		/// <summary>
		/// Deferred with Application.Invoke so regrouping runs from the main loop after this
		/// handler returns. Grouping levels from the button's index are removed; when the button
		/// was not the last, its column is reordered and the columns of the panel's buttons from
		/// that index are grouped again in panel order.
		/// </summary>
		private void GroupButtonDeleted(object sender, EventArgs e)
		{
			Gtk.Application.Invoke((a, b) =>
			{
				int index = ((MonoGroupButton)sender).Index;
				int lastIndex = GroupsPanel.Container.Elements.Length;
				if (index == lastIndex)
				{
					Ungroup(index);
				}
				else
				{
					Ungroup(index);
					((MonoGroupButton)sender).Column.Reorder(((MonoGroupButton)GroupsPanel.Container.Elements[lastIndex - 1]).Column);
					for (int i = index; i < GroupsPanel.Container.Elements.Length; i++)
					{
						Group(((MonoGroupButton)GroupsPanel.Container.Elements[i]).Column);
					}
				}

			});
		}

		/// <summary>
		/// elements is the button count before the new one is added. If the new button is last,
		/// only its column is grouped and reordered after the previous last button's column, or to
		/// the front when there was none; e.g. with two buttons, index 2 equals maxIndex 3 minus 1.
		/// Otherwise levels from its index are removed and rebuilt in panel order. The view stays
		/// insensitive until the deferred work ends.
		/// </summary>
		private void GroupButtonAdded(object sender, EventArgs e)
		{
			var button = (MonoGroupButton)sender;
			int elements = GroupsPanel.Container.Elements.Length;
			MonoGroupButton newButton = GroupsPanel.AddButton(button);
			newButton.Deleted += GroupButtonDeleted;
			// disable widget while regrouping
			TreeView.Sensitive = false;

			Gtk.Application.Invoke((a, b) =>
			{
				int index = GroupsPanel.Container.IndexOf(newButton);
				int maxIndex = GroupsPanel.Container.Elements.Length;

				if (index + 1 == maxIndex)
				{
					Group(button.Column);
					button.Column.Reorder(elements == 0 ? null : ((MonoGroupButton)GroupsPanel.Container.Elements[elements - 1]).Column);
				}
				else
				{
					Ungroup(index);
					Group(button.Column);
					for (int i = index + 1; i < GroupsPanel.Container.Elements.Length; i++)
					{
						MonoGridColumn column = ((MonoGroupButton)GroupsPanel.Container.Elements[i]).Column;
						Group(column);
						column.Reorder(((MonoGroupButton)GroupsPanel.Container.Elements[i - 1]).Column);
					}
				}
				// reenable widget
				TreeView.Sensitive = true;
			});
		}

		/// <summary>
		/// Buckets data rows by the column's cell Value, removes them all and re-adds each under a
		/// group row; e.g. A(1), B(2), C(1) at top level become group 1 with A and C and group 2
		/// with B. A null Value cannot be a Dictionary key, so ContainsKey throws.
		/// </summary>
		private void Group(MonoGridColumn column)
		{
			Dictionary<object, List<MonoGridRow>> groups = new Dictionary<object, List<MonoGridRow>>();

			foreach (MonoGridRow row in Rows)
			{
				if (!row.IsDataRow)
					continue;
				object value = row.Cells[column].Value;
				if (!groups.ContainsKey(value))
					groups.Add(value, new List<MonoGridRow>() { { row } });
				else
					groups[value].Add(row);
			}

			foreach (object value in groups.Keys)
			{
				foreach (MonoGridRow row in groups[value])
					if (row.IsDataRow) Rows.Remove(row);
			}

			List<MonoGridRow> nextParentGridRows = new List<MonoGridRow>();

			//criteria
			foreach (object criteria in groups.Keys)
			{
				MonoGridRow groupByGridRow = new MonoGridRow(this, null) { Tag = criteria, GroupByColumn = column };
				bool added = false;
				foreach (MonoGridRow row in groups[criteria])
				{
					if (row.IsDataRow)
					{
						if (row.ParentRow != null)
						{
							bool findParent = false;
							foreach (MonoGridRow existingRow in nextParentGridRows)
							{
								// The Tag comparison is by reference; it matches because every
								// subgroup built in this loop has the current key object itself as
								// its Tag.
								if (existingRow.ParentRow == row.ParentRow && criteria == existingRow.Tag)
								{
									row.ParentRow = existingRow;
									Rows.Add(row);
									findParent = true;
									break;
								}
							}
							if (!findParent)
							{
								MonoGridRow valueByGridRow = new MonoGridRow(this, null) { ParentRow = row.ParentRow, Tag = criteria, GroupByColumn = column };
								Rows.Add(valueByGridRow);
								nextParentGridRows.Add(valueByGridRow);
								row.ParentRow = valueByGridRow;
								Rows.Add(row);
							}
						}
						else
						{
							// A top-level value's group row is added once, on its first row, so
							// values without rows add none.
							if (!added)
							{
								Rows.Add(groupByGridRow);
								added = true;
							}
							row.ParentRow = groupByGridRow;
							Rows.Add(row);
						}
					}
				}
			}
		}


		/// <summary>
		/// Removes grouping levels from index down. Reverse buffers the rows before the loop, so
		/// removing and re-adding during it does not disturb the walk. Group rows at depth at least
		/// index are dropped; a data row at depth d climbs d - index + 1 parents, e.g. index 1 and
		/// depth 2 climbs two steps to the top group, moving it to depth 1.
		/// </summary>
		private void Ungroup(int index)
		{
			foreach (MonoGridRow row in Rows.All.Reverse())
			{
				// The depth is read before the row is removed, while its Iter still points into
				// the store.
				int pathDepth = TreeStore.IterDepth(row.Iter);
				if (pathDepth >= index)
				{
					if (row.IsGroupByRow)
					{
						//group by grid
						Rows.Remove(row);
						continue;
					}
					else
						Rows.Remove(row);
					MonoGridRow parentRow = row;
					for (int i = 0; i <= pathDepth - index; i++)
						parentRow = parentRow.ParentRow;
					row.ParentRow = parentRow;
					Rows.Add(row);
				}
			}
		}

		/// <summary>
		/// Places the group dialog at the right edge of the clicked button, in screen coordinates
		/// taken from the origin of the button's window.
		/// </summary>
		private void ButtonGroupClicked(object sender, EventArgs e)
		{
			int groupButtonX, groupButtonY;
			var groupButton = (Widget)sender;
			groupButton.GdkWindow.GetOrigin(out groupButtonX, out groupButtonY);

			ColumnGroupDialog.Move(groupButtonX + groupButton.Allocation.Width, groupButtonY + groupButton.Allocation.Y);
			ColumnGroupDialog.ShowAll();
		}

		/// <summary>
		/// The filter model's visibility test. Non-row values and non-data rows such as the filter
		/// and group rows always show; a data row shows only if it passes every column whose filter
		/// text is not empty.
		/// </summary>
		private bool FilterFunction(TreeModel model, TreeIter iter)
		{
			var obj = model.GetValue(iter, 0);

			if (obj != null && obj is MonoGridRow)
			{
				var row = (MonoGridRow)obj;

				if (!row.IsDataRow) return true;

				foreach (MonoGridColumn col in Columns)
				{
					var filter = col.Header.Filter.Trim();
					
					// An "f_" prefix is stripped after trimming, so "f_10" filters by "10".
					if (filter.StartsWith("f_"))
					{
						filter = filter.Substring(2, filter.Length - 2);
					}

					if (string.IsNullOrEmpty(filter)) continue;

					var cell = row.Cells[col];
					var cellText = cell.Text;
					var cellValue = cell.Value;

					try
					{
						switch (col.Header.FilterType)
						{
							case MonoFilterType.Equals:
								if (cellText.Equals(filter, StringComparison.CurrentCultureIgnoreCase)) continue;
								return false;
							case MonoFilterType.GreaterThan:
								{
									double filterValue = Convert.ToDouble(filter);
									double rowValue = Convert.ToDouble(cellValue);
									if (rowValue > filterValue) continue;
									return false;
								}
							case MonoFilterType.GreaterThanOrEqualTo:
								{
									double filterValue = Convert.ToDouble(filter);
									double rowValue = Convert.ToDouble(cellValue);
									if (rowValue >= filterValue) continue;
									return false;
								}
							case MonoFilterType.LessThan:
								{
									double filterValue = Convert.ToDouble(filter);
									double rowValue = Convert.ToDouble(cellValue);
									if (rowValue < filterValue) continue;
									return false;
								}
							case MonoFilterType.LessThanOrEqualTo:
								{
									double filterValue = Convert.ToDouble(filter);
									double rowValue = Convert.ToDouble(cellValue);
									if (rowValue <= filterValue) continue;
									return false;
								}
							// Contains compares case-sensitively, unlike Equals, StartsWith and
							// EndsWith, which ignore case under the current culture.
							case MonoFilterType.Contains:
								if (cellText.Contains(filter)) continue;
								return false;
							case MonoFilterType.StartsWith:
								if (cellText.StartsWith(filter, StringComparison.CurrentCultureIgnoreCase)) continue;
								return false;
							case MonoFilterType.EndsWith:
								if (cellText.EndsWith(filter, StringComparison.CurrentCultureIgnoreCase)) continue;
								return false;
							// A filter type not listed here does not hide the row.
							default:
								continue;
						}
					}
					catch (Exception)
					{
						// Just fail the filter for any unhandled exceptions
						return false;
					}
				}
			}
			return true;
		}

		private void ButtonAutosizeClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens the column chooser just below the special column's header button; the allocation
		/// is added to the origin of the window the button draws on to get screen coordinates.
		/// </summary>
		[ConnectBefore]
		private void SpecialColumnPressEvent(object sender, ButtonPressEventArgs args)
		{
			var button = (Button)sender;
			Rectangle area = button.Allocation;

			int hackX, hackY;
			button.GdkWindow.GetOrigin(out hackX, out hackY);
			ColumnChooser.Move(hackX + area.X, hackY + area.Y + area.Height);
			ColumnChooser.ShowAll();
		}

		///<summary>
		/// Set the DataSource and DataMember properties, binding to either a table or a relation.
		///</summary>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			SetDataBinding(dataSource, dataMember, false);
		}

		///<summary>
		/// Set the DataSource and DataMember properties, binding to either a table or a relation.
		///</summary>
		public void SetDataBinding(object dataSource, string dataMember, bool hideNewColumns)
		{
			SetDataBinding(dataSource, dataMember, hideNewColumns, false);
		}

		public void SetDataBinding(object dataSource, string dataMember, bool hideNewColumns, bool hideNewBands)
		{
			SetDataBindingHelper(dataSource, dataMember, hideNewColumns, hideNewBands);
		}

		private void SetDataBindingHelper(object dataSource, string dataMember, bool hideNewColumns, bool hideNewBands)
		{
			// DataMember must be set before DataSource, since the DataSource setter rebinds at
			// once and DataBind reads m_dataMember.
			DataMember = dataMember;
			DataSource = dataSource;
		}

		private string m_dataMember = string.Empty;
		/// <summary>
		/// A null value is stored as an empty string; changing the member does not rebind by
		/// itself.
		/// </summary>
		public string DataMember
		{
			get { return m_dataMember; }
			set
			{
				if (m_dataMember != null && m_dataMember.Equals(value)) return;
				else m_dataMember = value ?? String.Empty;
			}
		}

		private object m_dataSource;
		/// <summary>
		/// Setting a source equal to the current one does nothing, so DataBind must be called to
		/// rebind the same source. Otherwise the Disposed subscription moves to the new source,
		/// rows and models are rebuilt, then DataSourceChanged is raised.
		/// </summary>
		public object DataSource
		{
			get { return m_dataSource; }
			set
			{
				if (m_dataSource != null && m_dataSource.Equals(value)) return;

				UnhookDataSourceDisposed();
				m_dataSource = value;
				HookDataSourceDisposed();

				DataBind();

				OnDataSourceChanged(new EventArgs());
			}
		}

		private void HookDataSourceDisposed()
		{
			if (m_dataSource is IComponent) ((IComponent)m_dataSource).Disposed += DataSourceDisposed;
		}

		private void UnhookDataSourceDisposed()
		{
			if (m_dataSource != null && m_dataSource is IComponent) ((IComponent)m_dataSource).Disposed -= DataSourceDisposed;
		}

		/// <summary>
		/// Setting DataSource to null rebinds: rows are removed and, as nothing resolves, the old
		/// model objects stay on the view.
		/// </summary>
		private void DataSourceDisposed(object sender, EventArgs e)
		{
			DataSource = null;
			DataMember = null;
		}

		/// <summary>
		/// Rebuilds the grid from the resolved list: rows cleared, the list cast to ITypedList (any
		/// other list type throws), columns whose property is gone removed, a new store made,
		/// columns added for new properties, then one row per item, and finally the filter and sort
		/// models are placed on the view.
		/// </summary>
		public void DataBind()
		{
			// Removing from the end leaves the indexes still to visit unchanged; with 3 rows,
			// indexes 2, 1 and 0 are removed in turn.
			for (int i = Rows.Count - 1; i >= 0; i--)
			{
				Rows.Remove(Rows[i]);
			}
			
			IEnumerable resolvedDataSource = GetResolvedDataSource(m_dataSource, m_dataMember);

			if (resolvedDataSource != null)
			{	
				IEnumerator enumerator = resolvedDataSource.GetEnumerator();
				var typedList = (ITypedList)resolvedDataSource;

				for (int i = Columns.Count - 1; i >= 0; i--)
				{
					MonoGridColumn column = Columns[i];
					var props = typedList.GetItemProperties(null).OfType<PropertyDescriptor>()
											.Where(d => d.Name == column.PropertyDescriptor.Name).ToList();
					if (props.Count == 0) Columns.Remove(Columns[i]);
				}

				// The view drops its model before the store is replaced, so it holds no model from
				// the previous bind.
				TreeView.Model = null;
				TreeModelFilter = null;
				TreeModelSort = null;
				TreeStore = null;

				TreeStore = new TreeStore(typeof(MonoGridRow), typeof(Gdk.Color), typeof(Gdk.Color));

				// A filter row is made only when none exists and its iter is still zero.
				if (AllowRowFiltering
					&& FilterRow == null
					&& TreeIter.Zero.Equals(FilterRowIter))
				{
					FilterRow = new MonoGridRow(this, null, MonoRowType.FilterRow);
					FilterRowIter = TreeStore.AppendValues(FilterRow);
				}
				

				foreach (PropertyDescriptor prop in typedList.GetItemProperties(null))
				{
					List<MonoGridColumn> columns = Columns.OfType<MonoGridColumn>().Where(col => col.PropertyDescriptor.Name == prop.Name).ToList();
					if (columns.Count == 0)
					{
						var column = new MonoGridColumn(this) { PropertyDescriptor = prop };
						Columns.Add(column);
					}
				}

				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					// An item that is not an ICustomTypeDescriptor gives a row with a null
					// descriptor.
					ICustomTypeDescriptor typeDescriptor = item as ICustomTypeDescriptor;

					MonoGridRow row = new MonoGridRow(this, typeDescriptor);
					Rows.Add(row);
				}

				TreeModelFilter = new TreeModelFilter(TreeStore, null);
				TreeModelSort = new TreeModelSort(TreeModelFilter);
				
				TreeView.FreezeChildNotify();
				TreeView.Model = TreeModelSort;
				

				// FilterFunction is assigned to the filter model after the model is placed on the
				// view.
				TreeModelFilter.VisibleFunc = FilterFunction;

				TreeView.ThawChildNotify();

				ApplyFont();
			}
		}

		/// <summary>
		/// Follows ListChanged from the list hooked in GetResolvedDataSource, with sender being
		/// that list. Reset rebuilds every row; ItemAdded appends a row for the item at NewIndex
		/// and raises AfterRowAdded; property-descriptor changes and other change types do nothing.
		/// Any exception is ignored.
		/// </summary>
		private void BindingListChanged(object sender, ListChangedEventArgs e)
		{
			try
			{
				switch (e.ListChangedType)
				{
					case ListChangedType.Reset:
						for (int i = Rows.Count - 1; i >= 0; i--)
						{
							Rows.Remove(Rows[i]);
						}
						// The list is given anew (a data view's new filter or sort, a cleared table): its items are read again.
						foreach (object item in (IList)sender)
							Rows.Add(new MonoGridRow(this, (ICustomTypeDescriptor)item));
						break;

					case ListChangedType.ItemAdded:
					{
						object newItem = ((IList)sender)[e.NewIndex];
						MonoGridRow row = new MonoGridRow(this, (ICustomTypeDescriptor)newItem);
						Rows.Add(row);

						OnAfterRowAdded(new MonoRowEventArgs(row));

						break;
					}

					case ListChangedType.ItemDeleted:
					{	
						// Finds the first row whose DataRowView row has become Detached (a new row deleted) or
						// Deleted (a loaded one), removes only that one and stops. Breaking
						// out also avoids continuing to enumerate Rows after it was modified.
						foreach (MonoGridRow row in Rows)
						{
							if (row.CustomTypeDescriptor != null && row.CustomTypeDescriptor is DataRowView)
							{
								var state = ((DataRowView)row.CustomTypeDescriptor).Row.RowState;
								if (state == DataRowState.Detached || state == DataRowState.Deleted)
								{
									Rows.Remove(row);
									OnAfterRowDeleted();
									break;
								}
							}
						}
						break;
					}

					case ListChangedType.PropertyDescriptorAdded:						
						break;

					case ListChangedType.PropertyDescriptorDeleted:
						break;

					case ListChangedType.PropertyDescriptorChanged:
						break;
				}
			}
			catch (Exception)
			{
			}
			
		}

		protected void NotifyPropChange(Enum propId, PropChangeInfo trigger)
		{}

		private static void SubObjectPropChangeHandler(PropChangeInfo propchange)
		{}

		/// <summary>
		/// The list whose ListChanged is currently hooked; each call to GetResolvedDataSource
		/// unhooks it before hooking the next.
		/// </summary>
		internal IBindingList BindingList;

		/// <summary>
		/// An IListSource without a list collection, such as a DataTable giving its default view,
		/// is used directly. One with a list collection, such as a DataSet, reads the property
		/// named by member (case-insensitive, or the first when empty) from list[0]; a missing or
		/// non-enumerable result, or no properties at all, throws.
		/// </summary>
		internal IEnumerable GetResolvedDataSource(object source, string member)
		{
			// The list bound before is let go first, so a rebind or a new source leaves no stale handler.
			if (BindingList != null) BindingList.ListChanged -= BindingListChanged;

			if (source != null && source is IListSource)
			{
				IListSource listSource = (IListSource) source;

				IList list = listSource.GetList();

				if (!listSource.ContainsListCollection)
				{
					BindingList = (IBindingList) list;
					BindingList.ListChanged += BindingListChanged;

					return list;
				}

				if (list != null && list is ITypedList)
				{
					ITypedList typedList = (ITypedList) list;
					PropertyDescriptorCollection properties = typedList.GetItemProperties(new PropertyDescriptor[0]);

					if (properties != null && properties.Count > 0)
					{
						PropertyDescriptor prop = string.IsNullOrEmpty(member) ? properties[0] : properties.Find(member, true);
						if (prop != null)
						{
							object o = prop.GetValue(list[0]);
							if (o != null && o is IEnumerable)
							{
								if (o is IBindingList)
								{
									BindingList = (IBindingList) o;
									BindingList.ListChanged += BindingListChanged;
								}

								return (IEnumerable) o;
							}
						}

						throw new Exception("Источник данных списковый, необходимо указать DataMember");
					}

					throw new Exception("Списковый источник не содержит данных");
				}
			}

			// A plain enumerable source is cast to IBindingList, so one that is not a binding list
			// throws here.
			if (source is IEnumerable) {
				BindingList = (IBindingList) source;
				BindingList.ListChanged += BindingListChanged;

				return (IEnumerable) source;
			}

			return null;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{}

		/// <summary>
		/// Writes each byte in lowercase hex with no padding and prefixes "0x"; e.g. {0x1F} gives
		/// "0x1f" and {0x0A, 0xFF} gives "0xaff". An empty array gives an empty string, and a null
		/// array throws at the loop.
		/// </summary>
		public static string GetHexString(byte[] bytes)
		{
			string str = "";
			StringBuilder builder = new StringBuilder();
			foreach (byte bytea in bytes)
			{
				builder.Append(bytea.ToString("x"));
			}
			if (builder.Length > 0) str = "0x" + builder;
			return str;
		}

		#region ISupportInitialize

		// The designer code brackets the grid in BeginInit/EndInit; the grid applies each property as it
		// is set, so there is nothing to defer.
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		#endregion
	}
}
