using System.Data.SQLite;
using System.Globalization;
using Allabex.Logging.Providers.Configurators;

namespace Allabex.Logging.Providers;

/// <summary>
/// Log entries in the table that the Serilog SQLite sink writes (columns Timestamp, Level,
/// Exception, RenderedMessage, Properties; Timestamp as text starting with yyyy-MM-dd).
/// </summary>
public class SqLiteLogProvider : BaseLogProvider, ILogProvider {
    public SqLiteLogProvider() {
    }

    public SqLiteLogProvider(SqLiteProviderParameters parameters) {
        DatabasePath = parameters.DatabasePath;
        TableName = parameters.TableName;
    }

    public string DatabasePath { get; set; }

    public string TableName { get; set; }

    /// <summary>
    /// Writes the rows of the date (whose message or properties hold id, when given) to
    /// "database.table.log" in destinationPath; nothing is written when there is no such row.
    /// </summary>
    public override void SelectLogs(string destinationPath, DateTime date, string id) {
        // No database file yet means the sink has written nothing.
        if (!File.Exists(DatabasePath)) {
            return;
        }

        var lines = new List<string>();
        var connectionString = new SQLiteConnectionStringBuilder { DataSource = DatabasePath, ReadOnly = true }.ToString();

        using (var connection = new SQLiteConnection(connectionString)) {
            connection.Open();

            using var command = connection.CreateCommand();
            // The table name cannot be a parameter, so it is quoted as an identifier.
            command.CommandText =
                $"SELECT Timestamp, Level, RenderedMessage, Exception FROM \"{TableName.Replace("\"", "\"\"")}\" " +
                "WHERE Timestamp >= @from AND Timestamp < @to " +
                "AND (@id IS NULL OR instr(RenderedMessage, @id) > 0 OR instr(Properties, @id) > 0) " +
                "ORDER BY Timestamp";
            command.Parameters.AddWithValue("@from", date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            command.Parameters.AddWithValue("@to", date.Date.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            command.Parameters.AddWithValue("@id", string.IsNullOrEmpty(id) ? DBNull.Value : id);

            using var reader = command.ExecuteReader();
            while (reader.Read()) {
                lines.Add($"{reader["Timestamp"]} [{reader["Level"]}] {reader["RenderedMessage"]}");

                var exception = reader["Exception"] as string;
                if (!string.IsNullOrEmpty(exception)) {
                    lines.Add(exception);
                }
            }
        }

        if (lines.Count == 0) {
            return;
        }

        Directory.CreateDirectory(destinationPath);
        File.WriteAllLines(Path.Combine(destinationPath, $"{Path.GetFileNameWithoutExtension(DatabasePath)}.{TableName}.log"), lines);
    }
}
