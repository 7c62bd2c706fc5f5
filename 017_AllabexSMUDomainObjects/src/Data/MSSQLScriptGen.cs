/*
 * Supplies the SQL Server forms of the base script generator's hooks: session temp tables named
 * with a leading '#', bracket-quoted column names, SQL type names for DataTable columns, and
 * datetime literals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data
{
	/// <summary>
	/// Generates Microsoft SQL Server scripts; temp tables are "#" tables of the session.
	/// </summary>
	public class MSSQLScriptGen : SQLScriptGen
	{
		protected override string CreateTempTableScript(string tempTableName, IList<string> columns)
		{
			tempTableName = GetTempTableName(tempTableName);
			return $@"
create table {tempTableName} ({LinqUtils.Join(columns, ", ")});
";
		}

		public override string DropTempTableScript(string tempTableName)
		{
			tempTableName = GetTempTableName(tempTableName);
			return $@"
if object_id('tempdb..{tempTableName}') is not null
	drop table {tempTableName};
";
		}

		public override string GetTempTableName(string tempTableName)
		{
			// The '#' is added only when missing, so 'orders' and '#orders' both give '#orders'.
			if (!tempTableName.StartsWith("#"))
			{
				tempTableName = $"#{tempTableName}";
			}
			return tempTableName;
		}

		protected override string EscapeColumnName(string columnName)
		{
			// A closing bracket inside the name is doubled, so 'a]b' becomes '[a]]b]'.
			return "[" + columnName.Replace("]", "]]") + "]";
		}

		public override string GetSQLType(DataColumn column)
		{
			var type = column.DataType;

			var typeMap = new Dictionary<Type, string>()
			{
				{typeof(byte), "tinyint"},
				{typeof(short), "smallint"},
				{typeof(int), "int"},
				{typeof(long), "bigint"},
				{typeof(DateTime), "datetime"},
				{typeof(bool), "bit"},
				{typeof(Guid), "uniqueidentifier"}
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
				// Without digit settings on the column, decimals fall back to decimal(17,2).
				return result ? $"decimal({totalDigits},{fractionDigits})" : "decimal(17,2)";
			}
			if (type == typeof(string))
			{
				// MaxLength is -1 when unset; that, like any length above 8000, gives
				// varchar(max), while 50 gives varchar(50).
				string link = column.MaxLength > -1 && column.MaxLength <= 8000 ? column.MaxLength.ToString() : "max";
				return $"varchar({link})";
			}

			// Types not handled above, such as double, are left to the base generator.
			return base.GetSQLType(column);
		}

		public override string GetSQLValue(DateTime dateTime, bool doubleQuote = false)
		{
			// With doubleQuote the quotes are doubled, so the literal can sit inside another
			// quoted SQL string.
			var q = doubleQuote ? "''" : "'";
			// Style 120 is the ODBC canonical form yyyy-mm-dd hh:mi:ss.
			return $"convert(datetime, {q}{dateTime:yyyy-MM-dd HH:mm:ss}{q}, 120)";
		}
	}
}
