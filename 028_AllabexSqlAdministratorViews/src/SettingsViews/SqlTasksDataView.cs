/*
 * Describes SQL Server job rows for display. The table is passed on to SqlDataView, the
 * constructor fixes which job columns are shown and how, and every row is resolved to the same job
 * node type.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Играет роль модели данных задач SQL-сервера.
    /// </summary>
    public class SqlTasksDataView : SqlDataView
    { 
        /// <summary>
        /// Инициализирует внутренние поля данных задачи.
        /// </summary>
        /// <param name="data">Данные строк задач сервера.</param>
        public SqlTasksDataView(DataTable data) : base(data)
        {
            // Keys are the job table's column names, and each maps to a header and a
            // GridColumnType, so "enabled" appears as a checkbox titled "Вкл" while the other
            // columns are text.
            var column = new Dictionary<string, ColumnView>
                    {
                        {"job_name", new ColumnView("Имя", GridColumnType.Text, 130)},
                        {"enabled", new ColumnView("Вкл", GridColumnType.Checkbox, 15)},
                        {"job_date", new ColumnView("Дата запуска", GridColumnType.Text, 90)},
                        {"job_history", new ColumnView("История", GridColumnType.Text, 100)},
                        {"last_run_date", new ColumnView("Дата последнего запуска", GridColumnType.Text, 110)},
                        {"last_run_time", new ColumnView("Время последнего запуска", GridColumnType.Text, 115)},
                        {"last_run_duration", new ColumnView("Длительность последнего запуска", GridColumnType.Text, 150)}
                    };
            Columns = column;
            HasContextMenu = true;
        }

        /// <summary>
        /// Определяет тип элемента.
        /// </summary>
        /// <param name="row">Значение строки данных.</param>
        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            // The row is not inspected, so each job row gets the same type.
            return SqlAdminNodeType.GIT_JOBS;
        }
    }
}
