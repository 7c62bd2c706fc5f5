using System.Collections.Generic;
using System.Data;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Играет роль модели данных групп (ролей) базы данных.
    /// </summary>
    public class SqlGroupDataView : SqlDataView
    {
        public SqlGroupDataView(DataTable data) : base(data)
        {
            // Keys must match the column names of the groups table.
            Columns = new Dictionary<string, ColumnView>
                    {
                        {"name", new ColumnView("Группа", GridColumnType.Text, 200)},
                        {"created", new ColumnView("Создана", GridColumnType.Text, 110)}
                    };
            HasContextMenu = true;
        }

        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.Logins;
        }
    }
}
