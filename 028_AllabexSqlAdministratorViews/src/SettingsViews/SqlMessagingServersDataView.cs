/*
 * Shows a messaging-server table with three captioned columns, turns on the context menu and tags
 * every row as MessageServer.
 */
namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    using System.Collections.Generic;
    using System.Data;
    using SqlAdministrator.DomainObjects;

    public class SqlMessagingServersDataView : SqlDataView
    {

        public SqlMessagingServersDataView(DataTable data)
            : base(data)
        {

            var coll = new Dictionary<string, ColumnView>();
            coll.Add("DBNAME", new ColumnView("Имя", GridColumnType.Text, 150));
            coll.Add("AGENT_INTERVAL", new ColumnView("Интервал опроса", GridColumnType.Text, 40));
            coll.Add("CLEAR_INTERVAL", new ColumnView("Время жизни", GridColumnType.Text, 40));
            
            this.Columns = coll;

            // This must come after base(data), because the base constructor sets HasContextMenu to
            // false.
            this.HasContextMenu = true;

        }

        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.MessageServer;
        }
    }
}
