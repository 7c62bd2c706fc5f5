using System.Collections.Generic;
using System.Data;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Играет роль модели данных пользователей базы данных.
    /// </summary>
    public class SqlUserDataView : SqlDataView
    {
        /// <summary>
        /// Имя пользователя, которого следует выделить в списке (только что добавленного или
        /// измененного); null или пустая строка, если выделять никого не нужно.
        /// </summary>
        public string SelectedName { get; private set; }

        public SqlUserDataView(DataTable data, string selectedName) : base(data)
        {
            SelectedName = selectedName;
            // Keys must match the column names of the users table.
            Columns = new Dictionary<string, ColumnView>
                    {
                        {"name", new ColumnView("Пользователь", GridColumnType.Text, 150)},
                        {"login", new ColumnView("Вход", GridColumnType.Text, 150)},
                        {"type", new ColumnView("Тип", GridColumnType.Text, 100)},
                        {"created", new ColumnView("Создан", GridColumnType.Text, 110)}
                    };
            HasContextMenu = true;
        }

        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.Users;
        }
    }
}
