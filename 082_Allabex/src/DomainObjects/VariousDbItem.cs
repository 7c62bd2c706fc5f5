using System;
using System.Data;
using Allabex.Core;
using Allabex.DbClient;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// One of the other databases a report can be printed from (a row of various_dbs): its server,
    /// database and financial year, and the variant of the report chosen in it. LinkDb 0 is the
    /// report's own database.
    /// </summary>
    [Serializable]
    public class VariousDbItem
    {
        public VariousDbItem()
        {
        }

        /// <summary>
        /// The item of a row (link, server, db, fin_year); a row without a server is on the server
        /// of <paramref name="connectionSettings"/>.
        /// </summary>
        public VariousDbItem(DataRow row, ConnectionSettings connectionSettings)
        {
            LinkDb = Convert.ToInt32(row["link"]);
            Server = row["server"] as string ?? connectionSettings?.Server;
            DbName = row["db"] as string;
            FinYear = row["fin_year"] is DBNull ? null : Convert.ToInt32(row["fin_year"]);
        }

        public int LinkDb { get; set; }

        public string Server { get; set; }

        public string DbName { get; set; }

        public int? FinYear { get; set; }

        public int VariantLink { get; set; }

        public string VariantCode { get; set; }

        public string VariantName { get; set; }

        /// <summary>
        /// Connection settings of the item's database: a copy of <paramref name="connectionSettings"/>
        /// (the user's own) on the item's server and database, named after the application.
        /// </summary>
        public ConnectionSettings GetConnectionSettings(ConnectionSettings connectionSettings, ApplicationType applicationType)
        {
            var settings = (ConnectionSettings)connectionSettings.Clone();
            if (LinkDb != 0)
            {
                settings.Server = string.IsNullOrEmpty(Server) ? connectionSettings.Server : Server;
                settings.DataBase = DbName;
            }
            settings.AppName = applicationType.ToString();
            return settings;
        }
    }
}
