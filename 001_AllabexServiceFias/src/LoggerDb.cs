using Allabex.ServiceFias.Data;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Writes loader steps into the log table of the loaded database.
    /// </summary>
    public static class LoggerDb
    {
        public static async Task AddLogDbAsync(this DbClient dbClient, string action, int? versionId = null, string errorTex = null, CancellationToken ct = default)
        {
            var parameters = new[]
            {
                dbClient.CreateParameter("action", action),
                dbClient.CreateParameter("versionId", versionId),
                dbClient.CreateParameter("error", errorTex)
            };
            await dbClient.ExecuteNonQueryAsync(parameters, System.Data.CommandType.Text,
                "insert into public.log (action, versionid, error) values (@action, @versionId, @error)", ct).ConfigureAwait(false);
        }
    }
}
