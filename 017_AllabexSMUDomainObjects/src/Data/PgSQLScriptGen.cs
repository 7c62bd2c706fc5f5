/*
 * PostgreSQL dialect of the script generator. It supplies the temp table create and drop text,
 * "tmp_" naming and double-quoted column names. It maps DataColumn types to PostgreSQL types and
 * formats value literals, including to_timestamp dates and special cases for row_id and link
 * columns. The base class builds whole scripts by calling these overrides.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data
{
	/// <summary>
	/// Generates PostgreSQL scripts; temp tables get a "tmp_" prefix and last for the session.
	/// </summary>
	public class PgSQLScriptGen : SQLScriptGen
	{
		protected override string CreateTempTableScript(string tempTableName, IList<string> columns)
		{
			tempTableName = GetTempTableName(tempTableName);
			// The table lives for the session, as a "#" table does on MSSQL, so it can be read after
			// the script that created it commits on its own.
			return $@"
create temporary table {tempTableName} ({LinqUtils.Join(columns, ", ")});
";
		}

		public override string DropTempTableScript(string tempTableName)
		{
			tempTableName = GetTempTableName(tempTableName);
			// The pg_temp qualifier limits the drop to a temporary table of that name, and "if
			// exists" lets a first run pass.
			return $@"
drop table if exists pg_temp.{tempTableName};
";
		}

		public override string GetTempTableName(string tempTableName)
		{
			// Adding the prefix is idempotent, so "orders" becomes "tmp_orders" and "tmp_orders"
			// stays as is. This matters because the base class passes an already prefixed name
			// back in.
			if (!tempTableName.StartsWith("tmp_"))
			{
				tempTableName = $"tmp_{tempTableName}";
			}
			return tempTableName;
		}

		protected override string EscapeColumnName(string columnName)
		{
			// Embedded quotes are doubled, so a"b becomes "a""b".
			return "\"" + columnName.Replace("\"", "\"\"") + "\"";
		}

		public override string GetSQLType(DataColumn column)
		{
			var type = column.DataType;

			// Lookup is by exact type. Types not listed fall through to the decimal and string
			// checks, then to the base method, which throws.
			var typeMap = new Dictionary<Type, string>()
			{
				{typeof(byte), "smallint"},
				{typeof(short), "smallint"},
				{typeof(int), "int"},
				{typeof(long), "bigint"},
				{typeof(DateTime), "timestamp without time zone"},
				{typeof(bool), "boolean"},
				{typeof(Guid), "uuid"}
			};

			if (typeMap.ContainsKey(type))
			{
				return typeMap[type];
			}

			if (type == typeof(decimal))
			{
				string totalDigits;
				string fractionDigits;
				bool result = GetDigitsProps(column, out totalDigits, out fractionDigits);
				// Without both extended properties the result is decimal(17,2). With TotalDigits
				// 10 and FractionDigits 4 it is decimal(10,4).
				return result ? $"decimal({totalDigits},{fractionDigits})" : "decimal(17,2)";
			}
			if (type == typeof(string))
			{
				// A MaxLength of -1 means no limit was set, so the fixed fallback length is used
				// instead.
				string link = column.MaxLength > -1 ? column.MaxLength.ToString() : "10485760";
				return $"varchar({link})";
			}

			return base.GetSQLType(column);
		}

		public override string GetSQLValue(DataRow row, DataColumn column)
		{
			var type = column.DataType;
			var value = row[column];
			// When the table has a link column whose value, converted with To<int>, is zero or
			// less, row_id is emitted as a call to dbo.sys_guid() rather than the stored value.
			if (column.ColumnName.Equals("row_id", StringComparison.OrdinalIgnoreCase) && row.Table.Columns.Contains("link") && row["link"].To<int>() <= 0)
			{
				return "dbo.sys_guid()";
			}
			// A value whose runtime type differs from the column type in a column whose name
			// contains "link" becomes null. The base method would give 0 for an integer column.
			if (value.GetType() != type && column.ColumnName.Contains("link", StringComparison.OrdinalIgnoreCase))
			{
				return "null";
			}
			return GetSQLValue(value, column.DataType);
		}

		public override string GetSQLValue(DateTime dateTime, bool doubleQuote = false)
		{
			var q = doubleQuote ? "''" : "'";
			var isStartOfDay = dateTime.TimeOfDay == TimeSpan.Zero;
			// A value at exactly midnight is written date-only with the 'YYYY-MM-DD' pattern; any
			// other time also carries HH24:MI:SS. With doubleQuote, the quotes are doubled so the
			// literal can sit inside another quoted string.
			var format = isStartOfDay ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss";
			var dateString = dateTime.ToString(format);
			format = isStartOfDay ? "YYYY-MM-DD" : "YYYY-MM-DD HH24:MI:SS";
			return $"to_timestamp({q}{dateString}{q},{q}{format}{q})";
		}
	}
}
