using NpgsqlTypes;

namespace Allabex.ServiceFias.Data;

/// <summary>
/// One column: the XML attribute it comes from, the column name, the type it is written with in
/// COPY and its SQL type.
/// </summary>
public class StructureAttributes
{
    public StructureAttributes(string nameAttribute, string nameColumn, NpgsqlDbType npgsqlType, string dbType)
    {
        NameAttribute = nameAttribute;
        NameColumn = nameColumn;
        NpgsqlType = npgsqlType;
        DBType = dbType;
    }

    public string NameAttribute { get; }

    public string NameColumn { get; }

    public NpgsqlDbType NpgsqlType { get; }

    public string DBType { get; }
}
