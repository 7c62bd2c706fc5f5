namespace Allabex.ServiceFias.Data;

/// <summary>
/// How one kind of registry file maps onto a table: the XML element that holds a row, the table,
/// its key, indexes and columns.
/// </summary>
public class StructureFile
{
    public string TableName { get; set; }

    /// <summary>
    /// Name of the XML element that holds one row.
    /// </summary>
    public string Node { get; set; }

    public string? PrimaryKey { get; set; }

    public List<StructureIndex>? Indexes { get; set; }

    public List<StructureAttributes> Attributes { get; set; } = new();

    /// <summary>
    /// Several kinds of file load into this table, so rows may repeat their key.
    /// </summary>
    public bool IsDuplicate { get; set; }
}
