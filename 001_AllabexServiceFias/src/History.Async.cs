using Allabex.ServiceFias.Data;

namespace Allabex.ServiceFias
{
    public partial class History
    {
        /// <summary>
        /// Получить инфо для последней версии данных в БД
        /// </summary>
        public static Task<HistoryInfo> GetHistoryInfoAsync(DbClient dbClient, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return Task.FromResult(GetHistoryInfo(dbClient));
        }

        /// <summary>
        /// Добавить информацию о загружаемой версии в БД
        /// </summary>
        public static async Task AddHistoryAsync(DbClient dbClient, int versionId, string textVersion, string url, CancellationToken ct)
        {
            var parameters = new[]
            {
                dbClient.CreateParameter("versionId", versionId),
                dbClient.CreateParameter("textVersion", textVersion),
                dbClient.CreateParameter("url", url)
            };
            await dbClient.ExecuteNonQueryAsync(parameters, System.Data.CommandType.Text,
                "insert into history (versionid, textversion, url) values (@versionId, @textVersion, @url)", ct).ConfigureAwait(false);
        }
    }
}
