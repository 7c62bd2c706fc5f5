namespace Aspose.Words.Tables
{
    /// <summary>
    /// Represents a collection of cells in a row.
    /// </summary>
    [GenericArguments("NodeCollection<Cell>")]
    public class CellCollection : NodeCollection
    {
        internal CellCollection(CompositeNode row)
            : base(row, NodeType.Cell, false)
        { }

        /// <summary>
        /// Gets a Cell from the collection by its index.
        /// </summary>
        public Cell this[int index]
        { get { return (Cell)base[index]; } }

        /// <summary>
        /// Gets a fixed size array containing the cells from this collection.
        /// </summary>
        public Cell[] ToArray()
        { return (Cell[])GetList().ToArray(typeof(Cell)); }
        

        internal bool HasAnyShading()
        {
            // Stops at the first cell that has shading; an empty row gives false.
            foreach (Cell i in this)
			{
				if (i.GetCellProperties().HasShading())
					return true;
			}
			return false;
		}
	}
}
