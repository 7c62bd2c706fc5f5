using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Allabex.Core.MonoControls.Grid
{
	/// <summary>
	/// The cell of a row in a column: its value is read from and written to the row's list object
	/// through the column's property.
	/// </summary>
	public class MonoGridCell
	{
		private readonly MonoCellsCollection cells;
		private readonly MonoGridColumn column;
		// The colour's value, not the named system colour: the column writes it into the cell's markup
		// as HTML, and a system colour's HTML is a name ("windowtext") the markup does not take.
		private Color foreColor = Color.FromArgb(SystemColors.WindowText.ToArgb());

		public MonoGridCell(MonoCellsCollection cells, MonoGridColumn column)
		{
			if (column == null)
				throw new ArgumentNullException("column");

			this.cells = cells;
			this.column = column;
		}

		public MonoGridColumn Column
		{
			get { return this.column; }
		}

		public MonoGridRow Row
		{
			get { return this.cells != null ? this.cells.Row : null; }
		}

		/// <summary>
		/// The key of the column of the cell.
		/// </summary>
		public string Key
		{
			get { return this.column.Key; }
		}

		/// <summary>
		/// The value in the row's list object; a text written to a cell of another type is
		/// converted to the column's type first.
		/// </summary>
		public object Value
		{
			get { return this.Row != null ? this.Row.GetCellValue(this.column) : null; }
			set { this.SetValue(value, false); }
		}

		/// <summary>
		/// The value as shown: formatted with the column's Format and FormatInfo; empty for a null
		/// value.
		/// </summary>
		public string Text
		{
			get
			{
				object value = this.Value;
				if (value == null || value == DBNull.Value)
					return string.Empty;

				IFormatProvider provider = this.column.FormatInfo ?? CultureInfo.CurrentCulture;
				IFormattable formattable = value as IFormattable;
				if (formattable != null && !string.IsNullOrEmpty(this.column.Format))
					return formattable.ToString(this.column.Format, provider);

				return Convert.ToString(value, provider);
			}
		}

		/// <summary>
		/// The colour the text of the cell is drawn in.
		/// </summary>
		public Color ForeColor
		{
			get { return this.foreColor; }
			set
			{
				this.foreColor = value;
				this.Redraw();
			}
		}

		/// <summary>
		/// The values offered when the cell is edited with a drop-down; null uses the column's.
		/// </summary>
		public List<string> ValueList { get; set; }

		/// <summary>
		/// Writes the value to the row (storeInUndo is kept for callers: the grid keeps no undo
		/// history).
		/// </summary>
		public void SetValue(object value, bool storeInUndo)
		{
			MonoGridRow row = this.Row;
			if (row == null)
				return;

			row.SetCellValue(this.column, this.ConvertToColumnType(value));
			this.Redraw();
		}

		private object ConvertToColumnType(object value)
		{
			string text = value as string;
			Type type = this.column.Type;
			if (text == null || type == null || type == typeof(string) || type == typeof(object))
				return value;

			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (text.Length == 0)
				return target.IsValueType && target == type ? (object)DBNull.Value : null;

			TypeConverter converter = TypeDescriptor.GetConverter(target);
			if (!converter.CanConvertFrom(typeof(string)))
				return value;

			try
			{
				return converter.ConvertFrom(null, this.column.FormatInfo as CultureInfo ?? CultureInfo.CurrentCulture, text);
			}
			catch (Exception)
			{
				return value;
			}
		}

		private void Redraw()
		{
			MonoGridRow row = this.Row;
			if (row != null && row.Control != null && row.Control.TreeView != null)
				row.Control.TreeView.QueueDraw();
		}

		/// <summary>
		/// The editor button of the column's text cells, shown while a cell is edited; null for a
		/// column drawn by another renderer.
		/// </summary>
		private Renderers.MonoTextCellRenderer TextRenderer
		{
			get { return this.column.Renderer as Renderers.MonoTextCellRenderer; }
		}

		/// <summary>
		/// A click on the editor button of the cell (the button is the column's, so the handler
		/// sees the button as the sender).
		/// </summary>
		public event EventHandler EditorButtonClicked
		{
			add
			{
				if (this.TextRenderer != null)
					this.TextRenderer.EditorButton.Clicked += value;
			}
			remove
			{
				if (this.TextRenderer != null)
					this.TextRenderer.EditorButton.Clicked -= value;
			}
		}

		/// <summary>
		/// The image on the editor button.
		/// </summary>
		public Image EditorButtonImage
		{
			get { return this.editorButtonImage; }
			set
			{
				this.editorButtonImage = value;
				if (this.TextRenderer != null)
					this.TextRenderer.EditorButton.Image = value == null ? null : new Gtk.Image(Utils.ImageUtils.ImageToPixbuf(value, System.Drawing.Imaging.ImageFormat.Png));
			}
		}

		private Image editorButtonImage;

		public void ShowEditorButton()
		{
			if (this.TextRenderer != null)
				this.TextRenderer.ShowEditorButton();
		}

		public void HideEditorButton()
		{
			if (this.TextRenderer != null)
				this.TextRenderer.HideEditorButton();
		}

		public override string ToString()
		{
			return this.Text;
		}
	}
}
