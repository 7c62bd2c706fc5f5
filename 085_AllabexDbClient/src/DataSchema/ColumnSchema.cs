using System;
using System.Data;
using System.Globalization;

namespace Allabex.DbClient.DataSchema
{
    /// <summary>
    /// Description of one column of a table: name, .NET type, server type name, position,
    /// nullability, size and default. A column description is also stored as a row of a
    /// description table, whose columns <see cref="GetDataColumns"/> gives.
    /// </summary>
    [Serializable]
    public class ColumnSchema
    {
        public ColumnSchema()
        {
            DataType2 = typeof(string);
            AllowDBNull = true;
        }

        /// <summary>
        /// A text column of that name.
        /// </summary>
        public ColumnSchema(string columnName) : this()
        {
            ColumnName = columnName;
            Caption = columnName;
        }

        /// <summary>
        /// The description of a data column; the caption is the column's own when none is given.
        /// </summary>
        public ColumnSchema(DataColumn column, string caption = null)
        {
            ColumnName = column.ColumnName;
            Caption = caption ?? column.Caption;
            DataType2 = column.DataType;
            ColumnOrdinal = column.Ordinal;
            AllowDBNull = column.AllowDBNull;
            MaxLength = column.MaxLength;
            DefaultValue = column.DefaultValue is DBNull ? null : column.DefaultValue;
        }

        /// <summary>
        /// A copy of the description.
        /// </summary>
        public ColumnSchema(ColumnSchema column)
        {
            ColumnName = column.ColumnName;
            Caption = column.Caption;
            DataType = column.DataType;
            DataTypeName = column.DataTypeName;
            ColumnOrdinal = column.ColumnOrdinal;
            AllowDBNull = column.AllowDBNull;
            MaxLength = column.MaxLength;
            DefaultValue = column.DefaultValue;
        }

        public string ColumnName { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Full name of the .NET type of the values, e.g. "System.Int32".
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// The .NET type of the values; unknown type names give <see cref="string"/>.
        /// </summary>
        public Type DataType2
        {
            get => string.IsNullOrEmpty(DataType) ? typeof(string) : Type.GetType(DataType, false) ?? typeof(string);
            set => DataType = value?.FullName;
        }

        /// <summary>
        /// Type name of the column on the server it was read from (e.g. "jsonb"); null when not
        /// known.
        /// </summary>
        public string DataTypeName { get; set; }

        public int ColumnOrdinal { get; set; }

        public bool AllowDBNull { get; set; }

        /// <summary>
        /// Largest length of the values; -1 or 0 when not limited.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// Value a missing value stands for; null when there is none.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// The PostgreSQL type the values of the column are kept in. The column's own server type
        /// is used when it was read from PostgreSQL; otherwise the type follows the .NET type.
        /// originDataSourceType is the server the list came from.
        /// </summary>
        public string ToPgAwareString(DataSourceTypes originDataSourceType)
        {
            if (!string.IsNullOrEmpty(DataTypeName) && originDataSourceType == DataSourceTypes.PostgreSql)
                return DataTypeName;
            return GetPgType(DataType2);
        }

        /// <summary>
        /// PostgreSQL type for values of the .NET type.
        /// </summary>
        /// <summary>
        /// The column's type as the database declares it.
        /// </summary>
        public string ToDbAwareString()
        {
            return ToPgAwareString(DataSourceTypes.PostgreSql);
        }

        public static string GetPgType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int)) return "integer";
            if (type == typeof(long)) return "bigint";
            if (type == typeof(short) || type == typeof(byte) || type == typeof(sbyte)) return "smallint";
            if (type == typeof(bool)) return "boolean";
            if (type == typeof(decimal)) return "numeric";
            if (type == typeof(double)) return "double precision";
            if (type == typeof(float)) return "real";
            if (type == typeof(DateTime)) return "timestamp";
            if (type == typeof(DateTimeOffset)) return "timestamptz";
            if (type == typeof(TimeSpan)) return "interval";
            if (type == typeof(Guid)) return "uuid";
            if (type == typeof(byte[])) return "bytea";
            if (type == typeof(int[])) return "integer[]";
            if (type == typeof(long[])) return "bigint[]";
            if (type == typeof(string[]) || type == typeof(Array)) return "text[]";
            return "text";
        }

        /// <summary>
        /// The columns of a description table: one row of such a table describes one column.
        /// </summary>
        public static DataColumn[] GetDataColumns()
        {
            return new[]
            {
                new DataColumn(nameof(ColumnName), typeof(string)),
                new DataColumn(nameof(Caption), typeof(string)),
                new DataColumn(nameof(DataType), typeof(string)),
                new DataColumn(nameof(DataTypeName), typeof(string)),
                new DataColumn(nameof(ColumnOrdinal), typeof(int)),
                new DataColumn(nameof(AllowDBNull), typeof(bool)),
                new DataColumn(nameof(MaxLength), typeof(int)),
                new DataColumn(nameof(DefaultValue), typeof(string))
            };
        }

        /// <summary>
        /// Fills a row of a description table with this description.
        /// </summary>
        public void WriteTo(DataRow row)
        {
            row[nameof(ColumnName)] = ColumnName;
            row[nameof(Caption)] = (object)Caption ?? DBNull.Value;
            row[nameof(DataType)] = (object)DataType ?? DBNull.Value;
            row[nameof(DataTypeName)] = (object)DataTypeName ?? DBNull.Value;
            row[nameof(ColumnOrdinal)] = ColumnOrdinal;
            row[nameof(AllowDBNull)] = AllowDBNull;
            row[nameof(MaxLength)] = MaxLength;
            row[nameof(DefaultValue)] = DefaultValue == null ? DBNull.Value : Convert.ToString(DefaultValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The description kept in a row of a description table; the default is turned back into a
        /// value of the column's type.
        /// </summary>
        public static ColumnSchema ReadFrom(DataRow row)
        {
            object Get(string name) => row.Table.Columns.Contains(name) && !(row[name] is DBNull) ? row[name] : null;

            var column = new ColumnSchema
            {
                ColumnName = Get(nameof(ColumnName)) as string,
                DataType = Get(nameof(DataType)) as string,
                DataTypeName = Get(nameof(DataTypeName)) as string,
                ColumnOrdinal = Get(nameof(ColumnOrdinal)) is object ordinal ? Convert.ToInt32(ordinal) : 0,
                AllowDBNull = !(Get(nameof(AllowDBNull)) is object allow) || Convert.ToBoolean(allow),
                MaxLength = Get(nameof(MaxLength)) is object length ? Convert.ToInt32(length) : -1
            };
            column.Caption = Get(nameof(Caption)) as string ?? column.ColumnName;
            if (Get(nameof(DefaultValue)) is object defaultValue)
            {
                var type = column.DataType2;
                column.DefaultValue = type == typeof(string) || !(defaultValue is string text)
                    ? defaultValue
                    : type == typeof(Guid) ? Guid.Parse(text)
                    : typeof(IConvertible).IsAssignableFrom(type) ? Convert.ChangeType(text, type, CultureInfo.InvariantCulture) : defaultValue;
            }
            return column;
        }

        public override string ToString()
        {
            return ColumnName + " " + DataType;
        }
    }
}
