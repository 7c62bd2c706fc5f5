using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;


namespace Allabex.SMU.WinViews.Filters.DrawFilters
{
	/// <summary>
	/// Класс описывающий правила окраски строки грида.
	/// </summary>
	public class RowColorCond
	{
		/// <summary>
		/// Возвращает цвет условия.
		/// </summary>
		public string Color { get; }

		/// <summary>
		/// Возвращает условие для отбора строки.
		/// </summary>
		public string Condition { get; }

		/// <summary>
		/// Возвращает имя таблицы в которой будет проверяться.
		/// </summary>
		public string TableName { get; }

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="color">Цвет строки грида.</param>
		/// <param name="condition">Условие получения строки.</param>
		public RowColorCond(string color, string condition)
		{
			Color = color;
			Condition = condition;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="color">Цвет строки грида.</param>
		/// <param name="condition">Условие получения строки.</param>
		/// <param name="tableName">Название таблицы к которой применяется условие.</param>
		public RowColorCond(string color, string condition, string tableName)
			: this(color, condition)
		{
			TableName = tableName;
		}

		/// <summary>
		/// Возвращает цвет.
		/// </summary>
		public System.Drawing.Color GetColor()
		{
			// Color holds a known colour name such as "Red"; an unknown name gives a colour with
			// zero alpha that is not Color.Empty, so it is still filled.
			return System.Drawing.Color.FromName(Color);
		}

		/// <summary>
		/// Проверяет строку на соответствия условию.
		/// </summary>
		/// <param name="row">Строка</param>
		public bool CheckCondition(DataRow row)
		{
			try
			{
				// A null TableName applies the rule to every table; otherwise the names are
				// compared ignoring case.
				if (row == null || (TableName != null && !string.Equals(TableName, row.Table.TableName, StringComparison.OrdinalIgnoreCase)))
				{
					return false;
				}


				// The row is copied into a one-row table so DataTable.Select can evaluate the
				// filter expression against this row alone. A table is built on every call, and so
				// on every repaint.
				return (new[] { row }).CopyToDataTable().Select(Condition).Any();
			}
			catch (Exception ex)
			{
				var messageBuilder = new StringBuilder();
				messageBuilder.AppendLine("Возникло исключение при проверке условия.");
				messageBuilder.AppendLine(MakeDebugMessage(row));
				// Any failure, including a bad Condition expression, is thrown again with the
				// condition, colour and row values added to help diagnose it.
				throw new Exception(messageBuilder.ToString(), ex);
			}
		}

		private string MakeDebugMessage(DataRow row)
		{
			var resultBuilder = new StringBuilder();
			resultBuilder.AppendFormat("Условие: {0}{1}", Condition, Environment.NewLine);
			resultBuilder.AppendFormat("Цвет: {0}{1}", Color, Environment.NewLine);

			if (row == null)
			{
				resultBuilder.AppendLine("Строка == NULL");
			}
			else
			{
				resultBuilder.AppendLine("Данные строки:");
				foreach (DataColumn dataColumn in row.Table.Columns)
				{
					// Writes every column as "name: 'value'", one per line.
					resultBuilder.AppendFormat("{0}: '{1}'{2}", dataColumn.ColumnName, row[dataColumn], Environment.NewLine);
				}
			}

			return resultBuilder.ToString();
		}
	}
}
