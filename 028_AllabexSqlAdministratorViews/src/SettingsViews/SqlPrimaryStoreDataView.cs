/*
 * Shows a primary-store table with server and database-name columns 150 wide, turns on the context
 * menu and maps every row to PrimaryStore.
 */
using System.Collections.Generic;
using System.Data;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    using SqlAdministrator.DomainObjects;

    public class SqlPrimaryStoreDataView : SqlDataView
    {

        public SqlPrimaryStoreDataView(DataTable data)
            : base(data)
        {

            var coll = new Dictionary<string, ColumnView>();
            coll.Add("SERVER", new ColumnView("Сервер", GridColumnType.Text, 150));
            coll.Add("DBNAME", new ColumnView("Имя БД", GridColumnType.Text, 150));

            this.Columns = coll;

            // Set here because the base constructor has just set it to false.
            this.HasContextMenu = true;
        }
        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.PrimaryStore;
        }
    }
}
