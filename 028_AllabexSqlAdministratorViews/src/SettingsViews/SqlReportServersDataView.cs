using System.Collections.Generic;
using System.Data;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    /// <summary>
    /// Играет роль модели данных серверов отчетов базы данных.
    /// </summary>
    public class SqlReportServersDataView : SqlDataView
    {
        public SqlReportServersDataView(DataTable data) : base(data)
        {
            // The columns are those of the report servers table, captioned by their names.
            Columns = new Dictionary<string, ColumnView>();
            foreach (DataColumn column in data.Columns)
                Columns.Add(column.ColumnName, new ColumnView(column.ColumnName, GridColumnType.Text, 120));
            HasContextMenu = true;
        }

        public override SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.ReportServers;
        }
    }
}
