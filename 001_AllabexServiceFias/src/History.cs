using Allabex.ServiceFias.Data;
using System;
using System.Data.Common;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Получить информацию о последней загруженной версии
    /// </summary>
    public partial class History
    {
        /// <summary>
        /// Получить инфо для последней версии данных в БД
        /// </summary>
        public static HistoryInfo GetHistoryInfo(string connectionString)
        {
            using (DbClient dbClient = DataProvider.GetDbClient(connectionString))
            {
                return GetHistoryInfo(dbClient);
            }
        }

        /// <summary>
        /// Получить инфо для последней версии данных в БД
        /// </summary>
        public static HistoryInfo GetHistoryInfo(DbClient dbClient)
        {
            HistoryInfo historyInfo = new HistoryInfo();
            // "link" decides which row counts as the latest; the newest insert is assumed to carry
            // the highest link.
            var dt = dbClient.ExecuteDataTable("select * from public.history order by link desc limit 1");

            // With an empty history, VersionID stays 0, which callers read as "nothing loaded
            // yet".
            if (dt.Rows.Count > 0)
            {
                historyInfo.VersionID = Convert.ToInt32(dt.Rows[0]["versionid"]);
                historyInfo.TextVersion = dt.Rows[0]["textversion"].ToString();
            }

            return historyInfo;
        }

        /// <summary>
        /// Добавить информацию о загружаемой версии в БД
        /// </summary>
        public static void AddHistory(DbClient dbClient, int versionId, string textVersion, string url)
        {
            DbParameter parameter1 = dbClient.CreateParameter("versionId", versionId);
            DbParameter parameter2 = dbClient.CreateParameter("textVersion", textVersion);
            DbParameter parameter3 = dbClient.CreateParameter("url", url);

            // One row per loaded package. It becomes the latest version only through the link
            // ordering used by GetHistoryInfo.
            dbClient.ExecuteNonQuery("insert into history (versionid, textversion, url) values (@versionId, @textVersion, @url)", parameter1, parameter2, parameter3);
        }
    }
}
