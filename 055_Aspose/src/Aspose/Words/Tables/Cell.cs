/*
 * A table cell node that keeps its own set of direct attributes and resolves any attribute through
 * a chain: its own direct value, then the parent table's style, then the parent row, then a
 * per-key default from CellProperties. The border and attribute interface members read and write
 * that same CellProperties instance. Format, paragraph and table views are built on first access
 * and are bound to this cell. Position queries go through the parent row and give -1, false or
 * null when the cell is detached.
 */
namespace Aspose.Words.Tables
{
	using Aspose.Words;
	using System.ComponentModel;

	[BaseTypeArgument("CompositeNode<Node>")]
	public class Cell : CompositeNode, ICellAttributes, IBorderHolder
	{
		private CellProperties cellAttributes;
		private CellFormat cellFormat;
		private ParagraphCollection paragraphs;
		private TableCollection tables;

		public Cell(DocumentBase doc) : this(doc, new CellProperties())
		{
		}

		/// <summary>
		/// Stores the given set by reference, so later changes made through the caller's reference
		/// show up on this cell.
		/// </summary>
		internal Cell(DocumentBase doc, CellProperties attributes) : base(doc)
		{
			this.cellAttributes = attributes;
		}

		/// <summary>
		/// The four border members come in get/set pairs: imethod_0/imethod_1 use
		/// method_62/method_63, and imethod_2/imethod_3 use method_60/method_61.
		/// </summary>
		BorderSet IBorderHolder.imethod_0()
		{
			return this.GetCellAttributes().method_62();
		}

		void IBorderHolder.imethod_1(BorderSet borders)
		{
			this.GetCellAttributes().method_63(borders);
		}

		BorderSet IBorderHolder.imethod_2()
		{
			return this.GetCellAttributes().method_60();
		}

		void IBorderHolder.imethod_3(BorderSet borders)
		{
			this.GetCellAttributes().method_61(borders);
		}

		void ICellAttributes.ClearCellAttrs()
		{
			this.cellAttributes.vmethod_13();
		}

		void ICellAttributes.imethod_0(int key, object value)
		{
			this.cellAttributes.method_22(key, value);
		}

		public override bool Accept(DocumentVisitor visitor)
		{
			return base.AcceptCore(visitor);
		}

		public void EnsureMinimum()
		{
			CellNormalizer.smethod_0(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetDirectCellAttr(int key)
		{
			return this.cellAttributes.method_17(key);
		}

		/// <summary>
		/// A direct value wins unless it is an IAttributeFactory whose imethod_0 returns true, in
		/// which case it is skipped as if unset. A missing direct value also falls through to the
		/// inherited lookup.
		/// </summary>
		public object FetchCellAttr(int key)
		{
			object value = this.cellAttributes.method_17(key);
			if (value != null)
			{
				IAttributeFactory factory = value as IAttributeFactory;
				if ((factory != null) && factory.imethod_0())
				{
					return ((ICellAttributes) this).FetchInheritedCellAttr(key);
				}
				return value;
			}
			return ((ICellAttributes) this).FetchInheritedCellAttr(key);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object FetchInheritedCellAttr(int key)
		{
			object value = this.FetchStyleCellAttr(key);
			if (value != null)
			{
				return value;
			}
			if (this.ParentRow != null)
			{
				IAttributeContainer row = this.ParentRow;
				// Edge keys pick a row key by position. For example, 0xc30 reads row key 0xfdc for
				// the first cell of a row and 0x1004 for any other cell. Key 0xc44 also reads
				// 0x1004 for cells that are not last, so both inner vertical edges share one row
				// value. The same holds for 0xc26 and 0xc3a with 0xffa.
				switch (key)
				{
					case 0xbfe:
						return row.imethod_1(0x10cc);

					case 0xc08:
						return row.imethod_1(0x10d6);

					case 0xc12:
						return row.imethod_1(0xfb4);

					case 0xc1c:
						return row.imethod_1(0x10e0);

					case 0xc30:
						if (!this.IsFirstCell)
						{
							return row.imethod_1(0x1004);
						}
						return row.imethod_1(0xfdc);

					case 0xc26:
						if (!this.ParentRow.IsFirstRow)
						{
							return row.imethod_1(0xffa);
						}
						return row.imethod_1(0xfd2);

					case 0xc44:
						if (!this.IsLastCell)
						{
							return row.imethod_1(0x1004);
						}
						return row.imethod_1(0xff0);

					case 0xc3a:
						if (!this.ParentRow.IsLastRow)
						{
							return row.imethod_1(0xffa);
						}
						return row.imethod_1(0xfe6);
				}
			}
			return CellProperties.smethod_5(key);
		}

		private void CopyInheritedAttr(int key, CellProperties target)
		{
			target.method_22(key, this.FetchInheritedCellAttr(key));
		}

		internal Table GetParentTable()
		{
			return this.ParentRow.ParentTable;
		}

		internal Cell GetNextCell()
		{
			return (Cell) this.method_4();
		}

		internal Cell GetPreviousCell()
		{
			return (Cell) this.method_3();
		}

		/// <summary>
		/// Returns -1 when the cell has no parent row. Otherwise the row computes the position.
		/// </summary>
		internal int GetCellIndex()
		{
			Row parentRow = this.ParentRow;
			if (parentRow == null)
			{
				return -1;
			}
			return parentRow.method_38(this);
		}

		internal int GetRowIndex()
		{
			if (this.ParentRow == null)
			{
				return -1;
			}
			return this.ParentRow.RowIndex();
		}

		internal CellProperties GetCellAttributes()
		{
			return this.cellAttributes;
		}

		/// <summary>
		/// Returns null when the cell is detached or the table's style is not a TableStyle, so
		/// callers fall through to the row.
		/// </summary>
		internal object FetchStyleCellAttr(int key)
		{
			if (this.ParentRow == null)
			{
				return null;
			}
			TableStyle style = this.GetParentTable().Style as TableStyle;
			if (style == null)
			{
				return null;
			}
			return style.method_102(key, this);
		}

		/// <summary>
		/// Resolves exactly the eight row-mapped keys through the inheritance chain into a new set.
		/// That set is passed to method_31 of the cell's own attributes before it is returned.
		/// </summary>
		internal CellProperties CollectInheritedAttrs()
		{
			CellProperties destAttrHolder = new CellProperties();
			this.CopyInheritedAttr(0xc30, destAttrHolder);
			this.CopyInheritedAttr(0xc44, destAttrHolder);
			this.CopyInheritedAttr(0xc26, destAttrHolder);
			this.CopyInheritedAttr(0xc3a, destAttrHolder);
			this.CopyInheritedAttr(0xc12, destAttrHolder);
			this.CopyInheritedAttr(0xc1c, destAttrHolder);
			this.CopyInheritedAttr(0xbfe, destAttrHolder);
			this.CopyInheritedAttr(0xc08, destAttrHolder);
			this.cellAttributes.method_31(destAttrHolder);
			return destAttrHolder;
		}

		/// <summary>
		/// The clone gets the result of vmethod_15 as its attribute set. The cached views are
		/// cleared because they were built around the source cell, and the clone rebuilds them
		/// against itself on first access.
		/// </summary>
		internal override Node CloneCore(bool deep, ICloneContext context)
		{
			Cell cell = (Cell) base.CloneCore(deep, context);
			CellProperties clonedAttrs = (CellProperties) this.cellAttributes.vmethod_15();
			cell.cellAttributes = clonedAttrs;
			cell.cellFormat = null;
			cell.paragraphs = null;
			cell.tables = null;
			return cell;
		}

		internal void SetCellAttributes(CellProperties attributes)
		{
			this.cellAttributes = attributes;
		}

		internal override VisitorAction AcceptCellStart(DocumentVisitor visitor)
		{
			return visitor.VisitCellStart(this);
		}

		internal override VisitorAction AcceptCellEnd(DocumentVisitor visitor)
		{
			return visitor.VisitCellEnd(this);
		}

		internal override bool IsChildAllowed(Node node)
		{
			return NodeTypeRules.smethod_8(node);
		}

		/// <summary>
		/// This pattern serves Paragraphs and Tables too: each wrapper is created once and reused.
		/// </summary>
		public CellFormat CellFormat
		{
			get
			{
				if (this.cellFormat == null)
				{
					this.cellFormat = new CellFormat(this);
				}
				return this.cellFormat;
			}
		}

		public ParagraphCollection Paragraphs
		{
			get
			{
				if (this.paragraphs == null)
				{
					this.paragraphs = new ParagraphCollection(this);
				}
				return this.paragraphs;
			}
		}

		public TableCollection Tables
		{
			get
			{
				if (this.tables == null)
				{
					this.tables = new TableCollection(this);
				}
				return this.tables;
			}
		}

		/// <summary>
		/// False for a detached cell. This makes FetchInheritedCellAttr treat a cell without a row
		/// as not first, although that path is only reached when a row exists.
		/// </summary>
		public bool IsFirstCell
		{
			get
			{
				return ((this.ParentRow != null) && (this == this.ParentRow.FirstCell));
			}
		}

		public bool IsLastCell
		{
			get
			{
				return ((this.ParentRow != null) && (this == this.ParentRow.LastCell));
			}
		}

		public Paragraph FirstParagraph
		{
			get
			{
				return (Paragraph) this.GetChild(NodeType.Paragraph, 0, false);
			}
		}

		public Paragraph LastParagraph
		{
			get
			{
				// Index -1 asks GetChild for the last paragraph child rather than the first.
				return (Paragraph) this.GetChild(NodeType.Paragraph, -1, false);
			}
		}

		public Aspose.Words.Tables.Row ParentRow
		{
			get
			{
				return (Aspose.Words.Tables.Row) this.method_0();
			}
		}

		public override Aspose.Words.NodeType NodeType
		{
			get
			{
				return Aspose.Words.NodeType.Cell;
			}
		}
	}
}
