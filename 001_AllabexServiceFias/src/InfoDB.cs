/*
 * Builds a read-only status summary of a loaded database. It reports the newest version and its
 * load date from the history table, the date of the last error from the log table, the names of
 * loaded regions, and the default region's name. Each method opens its own connection from the
 * connection string. Region answers also depend on the static ParametersConfig settings.
 */
using Allabex.ServiceFias.API;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using System;
using System.Collections.Generic;
using System.Data;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Информация о системе ФИАС
    /// </summary>
    public class InfoDB
    {
        /// <summary>
        /// Служебная информация: определяет номер версии загруженной базы
        /// </summary>
        public string VersionId { get; set; }
        /// <summary>
        /// информация о последней неудачной загрузке  в БД
        /// </summary>
        public DateTime? DateFalied { get; set; }
        /// <summary>
        /// информация о последней удачной загрузке  в БД
        /// </summary>
        public DateTime? DateSuccess { get; set; }

        /// <summary>
        /// Получить информацию по текущей версии ФИАС (для аналитики БД)
        /// </summary>
        public static InfoDB GetInfoDB(string connectionString)
        {
            // Fields left unset stay null when the tables hold no rows. A database with no history
            // and no errors therefore returns an object with all three values null.
            InfoDB info = new InfoDB();
            using (DbClient dbClient = DataProvider.GetDbClient(connectionString))
            {


                // информация о текущей версии
                string query = $"select versionid, dateload from public.history order by link desc limit 1";
                // Only the newest history row is read, meaning the one with the highest link
                // value.
                DataTable dt = dbClient.ExecuteDataTable(query);

                if (dt.Rows.Count != 0)
                {
                    info.VersionId = dt.Rows[0]["versionid"].ToString();
                    info.DateSuccess = Convert.ToDateTime(dt.Rows[0]["dateload"]);
                }

                // информация о последней ошибке
                query = "select date from public.log where action = @action order by link desc limit 1";
                // Error rows are matched by the description text of TypeAction.Error. Only the
                // newest one supplies the failure date.
                DataTable dt2 = dbClient.ExecuteDataTable(query, dbClient.CreateParameter("action", TypeAction.Error.GetDescription()));

                if (dt2.Rows.Count != 0)
                {
                    info.DateFalied = Convert.ToDateTime(dt2.Rows[0]["date"]);
                }
            }

            return info;

        }

        /// <summary>
        /// Получить информацию по загружаемым регионам
        /// </summary>
        public static string GetInfoLoadRegions(string connectionString)
        {
            List<string> listName = new List<string>();

            // With no region codes configured, the answer "Все" is returned without querying the
            // database. This matches ExtractZipFile, which extracts every region folder when the
            // filter list is empty.
            if (ParametersConfig.CodeRegions == null || ParametersConfig.CodeRegions.Count == 0)
            {
                return "Все";
            }

            using (DbClient dbClient = DataProvider.GetDbClient(connectionString))
            {
                string query = $@"
select ao.name, ao.typename, ao.level
from addr_obj ao
where ao.level = '1' and ao.isactual = 1";
                DataTable dt = dbClient.ExecuteDataTable(query);

                // Every actual level-1 row in addr_obj is listed. Each row is formatted through
                // GetFullName as a one-row list, then all names are joined with ", ".
                foreach (DataRow row in dt.Select())
                {
                    listName.Add(ControllerHelper.GetFullName(new List<DataRow>() { row }));
                }
            }

            return string.Join(", ", listName);

        }

        /// <summary>
        /// Возвращает регион, который по умолчанию установлен, для кэширования
        /// </summary>
        public static string GetInfoDefaultRegion(string connectionString)
        {
            string regionName = string.Empty;

            // A RegionId of 0 means no default region is set, so the database is not queried.
            if (ParametersConfig.RegionId == 0)
            {
                return "Не задан";
            }

            using (DbClient dbClient = DataProvider.GetDbClient(connectionString))
            {
                string query = @"
select ao.name, ao.typename, ao.level
from addr_obj ao
where ao.objectid = @regionId and ao.level = '1' and ao.isactual = 1
limit 1";

                DataTable dt = dbClient.ExecuteDataTable(query, dbClient.CreateParameter("regionId", ParametersConfig.RegionId));

                // If the id matches no actual level-1 object, the empty string set above is
                // returned.
                if (dt.Rows.Count != 0)
                {
                    regionName = ControllerHelper.GetFullName(new List<DataRow>() { dt.Rows[0] });
                }
            }

            return regionName;
        }


    }
}
