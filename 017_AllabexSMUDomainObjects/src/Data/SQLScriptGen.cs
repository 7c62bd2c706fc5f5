/*
 * Builds SQL script text that recreates a DataTable as a temp table: a drop, a create, then one
 * insert fed by select rows joined with union all. Dialect parts are left to subclasses: temp
 * table naming, the create and drop text, column escaping, type names and date literals. The
 * extension methods pick the subclass for a DataSourceTypes value. The GetSQLValue extensions
 * resolve it through Current from the application's connection settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data
{
	public static class SQLScriptGenExtensions
	{
		public static SQLScriptGen SQLScriptGen(this CommandArguments arguments) =>
			arguments.DataSourceType.SQLScriptGen();

		/// <summary>
		/// Only MSSQL and PgSQL are handled; any other value throws the exception built by
		/// KsDbClientExtensions.NotSupportedException.
		/// </summary>
		public static SQLScriptGen SQLScriptGen(this DataSourceTypes dataSourceType)
		{
			switch (dataSourceType)
			{
				case DataSourceTypes.MSSQL:
					return Singleton.GetInstanse<MSSQLScriptGen>();
				case DataSourceTypes.PgSQL:
					return Singleton.GetInstanse<PgSQLScriptGen>();
			}
			throw KsDbClientExtensions.NotSupportedException(dataSourceType);
		}

		public static string GetSQLValue(this DataRow row, DataColumn column) => Allabex.SMU.DomainObjects.Data.SQLScriptGen.Current.GetSQLValue(row, column);

		/// <summary>
		/// The value's own runtime type is passed, so a non-null value always takes the same-type
		/// branch. A null value returns "null" before the type is read.
		/// </summary>
		public static string GetSQLValue(this object value) => Allabex.SMU.DomainObjects.Data.SQLScriptGen.Current.GetSQLValue(value, value?.GetType());

		public static string GetSQLValue(this DateTime dateTime, bool doubleQuote = false) =>
			Allabex.SMU.DomainObjects.Data.SQLScriptGen.Current.GetSQLValue(dateTime, doubleQuote);

		/// <summary>
		/// Accepts either a Type or a value, so both typeof(int).IsInteger() and 5.IsInteger() are
		/// true. char is not counted.
		/// </summary>
		public static bool IsInteger(this object value)
		{
			var t = value as Type;
			if (t == null)
			{
				return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint ||
					   value is long || value is ulong;
			}

			return t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int) ||
				   t == typeof(uint) || t == typeof(long) || t == typeof(ulong);
		}

		public static bool IsNonInteger(this object value)
		{
			var t = value as Type;
			if (t == null)
			{
				return value is decimal || value is float || value is double;
			}

			return t == typeof(decimal) || t == typeof(float) || t == typeof(double);
		}
	}

	public abstract class SQLScriptGen
	{
		public static readonly string UNION_ALL = $"{Environment.NewLine}union all{Environment.NewLine}";

		protected abstract string CreateTempTableScript(string tempTableName, IList<string> columns);

		public abstract string DropTempTableScript(string tempTableName);

		public abstract string GetTempTableName(string tempTableName);

		protected abstract string EscapeColumnName(string columnName);

		public abstract string GetSQLValue(DateTime dateTime, bool doubleQuote = false);

		/// <summary>
		/// A blank name falls back to table.TableName, and every column and row of the table is
		/// scripted.
		/// </summary>
		public string TempTableScript(DataTable table, string tempTableName = null)
		{
			if (string.IsNullOrWhiteSpace(tempTableName))
			{
				tempTableName = table.TableName;
			}

			var columns = table.Columns.Cast<DataColumn>().ToList();
			return TempTableScript(tempTableName, columns, table.Rows.Cast<DataRow>());
		}

		public string TempTableScript(string tempTableName, IList<DataColumn> columns, params DataRow[] rows)
		{
			return TempTableScript(tempTableName, columns, rows.AsEnumerable());
		}

		/// <summary>
		/// The order is drop, then create, then the insert with its selects, which is added only
		/// when there are rows. For two rows the tail reads "insert into tmp_t (...)" followed by
		/// "select 1,'x' union all select 2,'y'".
		/// </summary>
		private string TempTableScript(string tempTableName, IList<DataColumn> columns, IEnumerable<DataRow> rows)
		{
			tempTableName = GetTempTableName(tempTableName);
			var scriptBuilder = new StringBuilder();
			var dropTempTableScript = DropTempTableScript(tempTableName);
			scriptBuilder.AppendLine(dropTempTableScript);
			var tempTableScript = CreateTempTableScript(tempTableName, columns);
			scriptBuilder.AppendLine(tempTableScript);
			if (rows.Any())
			{
				scriptBuilder.AppendLine();
				var insertIntoScript = InsertIntoScript(tempTableName, columns);
				scriptBuilder.AppendLine(insertIntoScript);
				var selectValuesScript = SelectValuesScript(columns, rows);
				scriptBuilder.AppendLine(selectValuesScript);
			}
			return scriptBuilder.ToString();
		}

		private string SelectValuesScript(IList<DataColumn> columns, IEnumerable<DataRow> rows)
		{
			return LinqUtils.Join(rows.Select(row => "select " + GetSQLValues(columns, row)), UNION_ALL);
		}

		private string GetSQLValues(IList<DataColumn> columns, DataRow row)
		{
			return LinqUtils.Join(columns.Select(column => GetSQLValue(row, column)), ",");
		}

		protected string InsertIntoScript(string tableName, IList<DataColumn> columns)
		{
			// The column list is escaped by the dialect, and its order matches the value order in
			// GetSQLValues.
			List<string> columnNames = columns.Select(column => EscapeColumnName(column.ColumnName)).ToList();
			return $"insert into {tableName} ({LinqUtils.Join(columnNames, ", ")})";
		}

		/// <summary>
		/// Here columns are finished definitions, and blank ones are dropped. The name is passed
		/// raw; the PgSQL overrides apply GetTempTableName themselves.
		/// </summary>
		public string DropAndCreateTempTableScript(string tempTableName, params string[] columns)
		{
			var dropTempTableScript = DropTempTableScript(tempTableName);
			columns = columns.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
			var createTempTableScript = CreateTempTableScript(tempTableName, columns);
			return dropTempTableScript + createTempTableScript;
		}

		/// <summary>
		/// Builds "name type" pairs from each DataColumn using EscapeColumnName and GetSQLType,
		/// then hands them to the dialect's string overload.
		/// </summary>
		protected string CreateTempTableScript(string tempTableName, IList<DataColumn> columns)
		{
			tempTableName = GetTempTableName(tempTableName);
			var columnDefinitions = new List<string>(columns.Count);
			foreach (var column in columns)
			{
				var columnName = EscapeColumnName(column.ColumnName);
				var columnSqlType = GetSQLType(column);
				columnDefinitions.Add($"{columnName} {columnSqlType}");
			}
			return CreateTempTableScript(tempTableName, columnDefinitions);
		}

		public virtual string GetSQLType(DataColumn column)
		{
			throw new NotSupportedException($"Невозможно привести тип {column.DataType} колонки {column.ColumnName} к SQL типу.");
		}

		/// <summary>
		/// Returns true only when both TotalDigits and FractionDigits are present in the column's
		/// ExtendedProperties.
		/// </summary>
		protected static bool GetDigitsProps(DataColumn column, out string totalDigits, out string fractionDigits)
		{
			if (column.ExtendedProperties.Contains("TotalDigits") && column.ExtendedProperties.Contains("FractionDigits"))
			{
				totalDigits = column.ExtendedProperties["TotalDigits"]?.ToString();
				fractionDigits = column.ExtendedProperties["FractionDigits"]?.ToString();
				return true;
			}
			totalDigits = null;
			fractionDigits = null;
			return false;
		}

		public virtual string GetSQLValue(DataRow row, DataColumn column)
		{
			object value = row[column];
			return GetSQLValue(value, column.DataType);
		}

		/// <summary>
		/// Null and DBNull become null. A value whose type matches the column is formatted by its
		/// kind. A mismatched value falls back to a default for the column type: '' for string, 0
		/// for bool and integer types, 0.0 for decimal, float and double. Any other type throws.
		/// </summary>
		public string GetSQLValue(object value, Type type)
		{
			if (value == null || value is DBNull)
			{
				return "null";
			}
			if (value.GetType() == type)
			{
				if (value is char || value is string || value is Guid)
				{
					// Text is trimmed and single quotes are removed rather than escaped, so "
					// d'Art " becomes 'dArt'.
					return $"'{value.ToString().Trim().Replace("'", "")}'";
				}
				if (value is DateTime)
				{
					var dateTime = (DateTime)value;
					return GetSQLValue(dateTime);
				}
				if (value is bool)
				{
					var b = (bool)value;
					// Booleans become 1 and 0 here, or true and false for PostgreSQL; the date
					// branch calls the dialect's own format.
					if (this is PgSQLScriptGen)
					{
						return b ? "true" : "false";
					}
					return b ? "1" : "0";
				}
				if (value.IsNonInteger())
				{
					// A comma decimal separator from the current culture becomes a dot, so "1,5"
					// is written as 1.5.
					return value.ToString().Replace(',', '.');
				}
				if (value.IsInteger())
				{
					return value.ToString();
				}

				var byteArray = value as byte[];
				if (byteArray != null)
				{
					var hexString = HexUtils.ToHexString(byteArray);
					// Byte arrays are written as a hex literal with a 0x prefix.
					return "0x" + hexString;
				}
				// Any other same-typed value goes to the GetSQLValueSpecific hook. A null or blank
				// answer from the hook throws.
				var result = GetSQLValueSpecific(value, type);
				if (string.IsNullOrWhiteSpace(result))
				{
					throw GetSQLValueException(value);
				}
				return result;
			}
			if (type == typeof(string))
			{
				return "''";
			}
			if (type == typeof(bool) || type.IsInteger())
			{
				return "0";
			}
			if (type.IsNonInteger())
			{
				return "0.0";
			}

			throw GetSQLValueException(value);
		}

		private static Exception GetSQLValueException(object value)
		{
			return new Exception($"Не удалось получить значение в SQL формате для типа {value.GetType()}");
		}

		/// <summary>
		/// The default returns null, which makes GetSQLValue throw for types not handled above.
		/// </summary>
		protected virtual string GetSQLValueSpecific(object value, Type type)
		{
			return null;
		}

		/// <summary>
		/// Resolved on every access from ApplicationContext.Current, so it follows whatever data
		/// source the current connection settings name.
		/// </summary>
		public static SQLScriptGen Current => ApplicationContext.Current.ConnectionSettings.DataSourceType.SQLScriptGen();
	}
}
