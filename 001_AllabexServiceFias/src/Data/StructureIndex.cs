namespace Allabex.ServiceFias.Data;

/// <summary>
/// An index of a table: its name, columns (with an optional asc/desc) and type (btree or rum).
/// </summary>
public class StructureIndex
{
    public StructureIndex(string nameIndex, List<string> columns, string type)
    {
        NameIndex = nameIndex;
        Columns = columns;
        Type = type;
    }

    public string NameIndex { get; }

    public List<string> Columns { get; }

    public string Type { get; }
}
