using System;
using System.Collections.Generic;

namespace Aspose.Words.Tables
{
	/// <summary>
	/// Represents a single row in a table.
	/// </summary>
	/// <remarks>
	/// <b>Row</b> nodes can only have <see cref="Aspose.Words.Tables.Cell"/> node children.
	/// </remarks>
	/// <example>
	/// [C#] Shows how to set a background color for a particular row of a table.
	/// <code>
	/// Document doc = new Document();
	/// // Retrieve the first row in the first table of this document as Row object.
	/// Table table = (Table)doc.GetChild(NodeType.Table, 0, true);
	/// Row row = table.FirstRow;
	/// // Set the background color to Light Yellow - RGB (255, 255, 200).
	/// row.RowFormat.Shading.BackgroundPatternColor = System.Drawing.Color.FromArgb(255, 255, 200);
	/// // Save the document.
	/// doc.Save(fileName);
	/// </code>
	/// </example>
	[GenericArguments( "CompositeNode<Cell>")]
	public class Row : CompositeNode, IAttributeContainer, IBorderHolder
	{
		private RowProperties rowProperties;
		private RowFormat rowFormat;
		private CellCollection cells;

		/// <summary>
		/// Creates a new row in the document.
		/// </summary>
		/// <param name="doc"> The owner document.</param>
		public Row( DocumentBase doc ) : this( doc, RowProperties.CreateDefault() ) { }

		/// <summary>
		/// The properties object is stored as given, not copied; callers that pass a shared
		/// instance share later edits with this row.
		/// </summary>
		internal Row( DocumentBase doc, RowProperties properties ) : base( doc ) { rowProperties = properties; }
		/// <summary>
		/// Returns <b>NodeType.Row</b>.
		/// </summary>
		public override NodeType NodeType
		{
			get
			{
				return NodeType.Row;
			}
		}
		/// <summary>
		/// Returns the parent table object. 
		/// </summary>
		public Table ParentTable
		{
			get
			{
				// The cast fails if the parent is some other node type; when the row is detached
				// this is null and the properties below that use it throw.
				return ( Table ) GetParent();
			}
		}
		/// <summary>
		/// True if this is the first row in the table.
		/// </summary>
		public bool IsFirstRow
		{
			get
			{
				// Throws when the row has no parent table; only RowIndex checks for that case.
				return this == ParentTable.FirstRow;
			}
		}
		/// <summary>
		/// True if this is the last row in the table.
		/// </summary>
		public bool IsLastRow
		{
			get
			{
				return ( this == ParentTable.LastRow );
			}
		}
		internal Row NextRow()
		{
			return ( Row ) GetNextSibling();
		}
		internal Row PreviousRow()
		{
			return ( Row ) GetPreviousSibling();
		}
		/// <summary>
		/// Returns -1 when the row is not inside a table, otherwise the index reported by the
		/// parent table.
		/// </summary>
		internal int RowIndex()
		{
			Table table = ParentTable;
			if ( table == null )
			{
				return -1;
			}
			return table.GetRowIndex( this );
		}
		/// <summary>
		/// Gets the first cell in this row.
		/// </summary>
		public Cell FirstCell
		{
			get
			{
				return ( Cell ) GetFirstChild();
			}
		}
		/// <summary>
		/// Gets the last cell in this row.
		/// </summary>
		public Cell LastCell
		{
			get
			{
				return ( Cell ) GetLastChild();
			}
		}
		/// <summary>
		/// Gets the collection of cells for this row.
		/// </summary>
		public CellCollection Cells
		{
			get
			{
				// Created lazily and cached; CloneCore clears the cache so a clone never reuses
				// the source row's collection.
				if ( cells == null )
				{
					cells = new CellCollection( this );
				}
				return cells;
			}
		}
		/// <summary>
		/// Gets the object defining the format of a row.
		/// </summary>
		public RowFormat RowFormat
		{
			get
			{
				// Created lazily and cached per row, like Cells.
				if ( rowFormat == null )
				{
					rowFormat = new RowFormat( this );
				}
				return rowFormat;
			}
		}
		internal RowProperties GetRowProperties()
		{
			return rowProperties;
		}
		internal void SetRowProperties( RowProperties properties )
		{
			rowProperties = properties;
		}
		/// <summary>
		/// If the row names a style, that index must resolve to an existing table style; otherwise
		/// it is replaced with style index 11.
		/// </summary>
		internal void ResetInvalidTableStyle()
		{
			if ( GetRowProperties().ContainsKey( 4005 ) )
			{
				Style style = Document.Styles.FindByIndex( GetRowProperties().GetStyleIndex(), false );
				if ( style == null || style.Type != StyleType.Table )
				{
					GetRowProperties().SetStyleIndex( 11 );
				}
			}
		}
		internal override Node CloneCore( bool isCloneChildren, ICloneContext context )
		{
			Row row = ( Row ) base.CloneCore( isCloneChildren, context );
			// The clone gets its own deep copy of the row properties so that editing one row's
			// formatting leaves the other unchanged.
			row.rowProperties = ( RowProperties ) rowProperties.DeepClone();
			// The cached wrappers were copied with the object and still point at the source row;
			// clearing them makes the clone build its own on first use.
			row.rowFormat = null;
			row.cells = null;
			return row;
		}
		/// <summary>
		/// Rows match when their row properties are equal and, unless the properties say cell
		/// formatting is ignored, the first paragraphs of their first cells carry equivalent direct
		/// and style paragraph attributes.
		/// </summary>
		internal bool HasSameFormatting( Row other )
		{
			if ( !GetRowProperties().EqualsProperties( other.GetRowProperties() ) )
			{
				return false;
			}
			if ( !GetRowProperties().IgnoreCellFormatting() )
			{
				Cell cell = FirstCell;
				Cell cell2 = other.FirstCell;
				// If either row has no cell, or either cell has no paragraph, only the row
				// properties are compared and the result is true.
				if ( ArgumentChecker.AreBothNotNull( cell, cell2 ) )
				{
					Paragraph paragraph = cell.FirstParagraph;
					Paragraph paragraph2 = cell2.FirstParagraph;
					if ( ArgumentChecker.AreBothNotNull( paragraph, paragraph2 ) )
					{
						AttributeDefaults attributes = paragraph.GetParagraphAttributes( ParagraphPropertyId.Direct | ParagraphPropertyId.Style );
						AttributeDefaults attributes2 = paragraph2.GetParagraphAttributes( ParagraphPropertyId.Direct | ParagraphPropertyId.Style );
						return attributes.IsEquivalentTo( attributes2 );
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Moves this row and every row after it into a new table inserted right after the current
		/// one; earlier rows stay where they were. Throws if the row is not in a table.
		/// </summary>
		internal void WrapInNewTable()
		{
			Table table = ParentTable;
			Table table2 = new Table( table.Document );
			table.ParentNode.InsertAfter( table2, table );
			Node next2;
			for ( Node next = this; next != null; next = next2 )
			{
				// The next sibling is read before Remove detaches the node, because after removal
				// it can no longer lead to the rest of the rows.
				next2 = next.NextSibling;
				next.Remove();
				table2.AppendRowNode( next );
			}
		}
		/// <summary>
		/// Accepts a visitor.
		/// </summary>
		/// <remarks>
		/// See introduction to Visitor pattern here http://en.wikipedia.org/wiki/Visitor_pattern
		/// </remarks>
		/// <param name="visitor">Visitor that will visit the document. </param>
		/// <returns>
		/// Returns continue/stop flag.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">Visitor is null.</exception>
		public override bool Accept( DocumentVisitor visitor )
		{
			return this.AcceptCore( visitor );
		}
		internal override VisitorAction AcceptRowStart( DocumentVisitor visitor )
		{
			return visitor.VisitRowStart( this );
		}
		internal override VisitorAction AcceptRowEnd( DocumentVisitor visitor )
		{
			return visitor.VisitRowEnd( this );
		}
		/// <summary>
		/// <para>Retrieves all text contained in this node and its child nodes.</para>
		/// <para>Returns cell delimiters (char 7) and table row ending markers (char 7 char 7).</para>
		/// </summary>
		public override string GetText()
		{
			return base.GetText();
		}
		/// <summary>
		/// Ensures that the row contains at least one cell. If the row contains no cells, an 
		/// empty cell is appended to the end of the row. 
		/// </summary>
		public void EnsureMinimum()
		{
			Cell cell = FirstCell;
			if ( cell == null )
			{
				// AppendChild returns the node it added; the new cell is then filled in by its own
				// EnsureMinimum.
				cell = ( Cell ) AppendChild( new Cell( Document ) );
			}
			cell.EnsureMinimum();
		}
		internal override string EndMarker()
		{
			return ControlChar.Cell;
		}
		internal override bool CanAcceptChild( Node node )
		{
			return NodeTypeRules.IsValidRowChild( node );
		}
		/// <summary>
		/// Copies properties cell by cell by position, for as many cells as the target has; this
		/// row must have at least that many cells or the index throws.
		/// </summary>
		internal void CopyCellFormatting( CellCollection target )
		{
			for ( int i = 0; i < target.Count; i++ )
			{
				CellProperties properties = Cells[i].GetCellProperties();
				if ( properties != null )
				{
					// Each target cell receives its own deep copy so later edits on one row do not
					// show up in the other.
					target[i].SetCellProperties( ( CellProperties ) properties.DeepClone() );
				}
			}
		}
		internal void ResetParagraphs()
		{
			foreach ( Paragraph paragraph in GetChildNodes( NodeType.Paragraph, true ) )
			{
				paragraph.GetFormatProperties().ResetFormatting();
			}
		}
		object IAttributeContainer.GetAttribute( int key )
		{
			return rowProperties.Get( key );
		}
		/// <summary>
		/// The effective value comes from the parent table's table style when there is one,
		/// otherwise from the row defaults; this row's own value is not consulted here.
		/// </summary>
		object IAttributeContainer.GetEffectiveAttribute( int key )
		{
			if ( ParentTable != null )
			{
				TableStyle tableStyle = ParentTable.Style as TableStyle;
				if ( tableStyle != null )
				{
					return ( ( IAttributeContainer ) tableStyle ).GetInheritedAttribute( key );
				}
			}
			return RowProperties.GetDefault( key );
		}
		void IAttributeContainer.SetAttribute( int key, object value )
		{
			rowProperties.Set( key, value );
		}
		void IAttributeContainer.ClearAttributes()
		{
			rowProperties.ClearAll();
		}
		void IAttributeContainer.ResetAttributes()
		{
			rowProperties.ResetAttributes();
		}
		/// <summary>
		/// True when the row sets the key directly or the parent table's table style sets it;
		/// throws if the row has no parent table.
		/// </summary>
		internal bool HasAttribute( int key )
		{
			object value = ( ( IAttributeContainer ) this ).GetAttribute( key );
			if ( value != null )
			{
				return true;
			}
			TableStyle tableStyle = ParentTable.Style as TableStyle;
			if ( tableStyle == null )
			{
				return false;
			}
			value = ( ( IAttributeContainer ) tableStyle ).GetAttribute( key );
			return value != null;
		}
		BorderSet IBorderHolder.GetBorders()
		{
			return GetRowProperties().GetBorders();
		}
		void IBorderHolder.SetBorders( BorderSet borders )
		{
			GetRowProperties().SetBorders( borders );
		}
		BorderSet IBorderHolder.GetShading()
		{
			return GetRowProperties().GetShading();
		}
		void IBorderHolder.SetShading( BorderSet shading )
		{
			GetRowProperties().SetShading( shading );
		}
	}
}
