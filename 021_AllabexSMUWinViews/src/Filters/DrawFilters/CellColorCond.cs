namespace Allabex.SMU.WinViews.Filters.DrawFilters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Условие и цвет заливки(для рисования) ячеек грида
    /// </summary>
    public class CellColorCond
    {
        /// <summary>
        /// Коллекция колонок к которым применяется
        /// </summary>
        public List<string> ColumnsNames { get; }

        /// <summary>
        /// Цвет для отрисовки
        /// </summary>
        public string Color { get; }

        /// <summary>
        /// Условие отрисовки данных цветом
        /// </summary>
        public string Condition { get; }

        /// <summary>
        /// When null, the condition applies to rows of any table.
        /// </summary>
        public string TableName { get; }

        /// <summary>
        /// Ctor
        /// Создает условие раскраски для ячейки
        /// </summary>
        /// <param name="columnNames">Название колонок к которым применяется фильтр</param>
        /// <param name="color">Цвет для отрисовки</param>
        /// <param name="condition">Условие отрисовки цветом</param>
        public CellColorCond(IEnumerable<string> columnNames, string color, string condition)
        {
            // Copied into a new list so later changes to the caller's sequence do not affect this
            // condition.
            ColumnsNames = new List<string>();
            ColumnsNames.AddRange(columnNames);
            Color = color;
            Condition = condition;
        }

        /// <summary>
        /// Ctor
        /// Создает условие раскраски для ячейки
        /// </summary>
        /// <param name="columnNames">Название колонок к которым применяется фильтр</param>
        /// <param name="color">Цвет для отрисовки</param>
        /// <param name="condition">Условие отрисовки цветом</param>
        /// <param name="tableName">Таблица</param>
        public CellColorCond(IEnumerable<string> columnNames, string color, string condition, string tableName)
            : this(columnNames, color, condition)
        {
            TableName = tableName;
        }

        /// <summary>
        /// Определяет цвет заливки согласно названию
        /// </summary>
        /// <returns>цвет или пустой если цвет не распознан</returns>
        public Color GetColor()
        {
            // An unknown name gives a colour with all components zero (transparent), not an
            // exception.
            return System.Drawing.Color.FromName(Color);
        }

        /// <summary>
        /// Проверяет условие в строке согласно имени колонки
        /// </summary>
        /// <param name="columnName">Имя колонки</param>
        /// <param name="row">Строка</param>
        /// <returns>true, если условие выполняется</returns>
        public bool CheckCondition(string columnName, DataRow row)
        {
            try
            {
                if (row == null)
                    return false;
                // The table name is compared ignoring case, while column names below are matched
                // exactly.
                if (TableName != null && !TableName.Equals(row.Table.TableName, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (!ColumnsNames.Contains(columnName))
                    return false;
                // The row is copied into a one-row table so that DataTable.Select can evaluate the
                // condition text against it; a bad expression or column throws.
                var res = new[] { row }.CopyToDataTable().Select(Condition).Any();
                return res;
            }
            catch (Exception ex)
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("Возникло исключение при проверке условия.");
                stringBuilder.AppendLine(MakeDebugMessage(row));

                // Rethrown with the condition and row values attached so that drawing failures can
                // be diagnosed; the original error stays as the inner exception.
                throw new Exception(stringBuilder.ToString(), ex);
            }
        }

        private string MakeDebugMessage(DataRow row)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("Фильтр ячеек {0}", Environment.NewLine);
            stringBuilder.AppendFormat("Условие: {0}{1}", Condition, Environment.NewLine);
            stringBuilder.AppendFormat("Цвет: {0}{1}", Color, Environment.NewLine);
            if (row == null)
            {
                stringBuilder.AppendLine("Строка == NULL");
            }
            else
            {
                stringBuilder.AppendLine("Данные строки:");
                foreach (DataColumn col in row.Table.Columns)
                {
                    stringBuilder.AppendFormat("{0}: '{1}'{2}", col.ColumnName, row[col], Environment.NewLine);
                }
            }
            return stringBuilder.ToString();
        }
    }
}
