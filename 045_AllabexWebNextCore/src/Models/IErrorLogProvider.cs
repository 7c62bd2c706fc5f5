/*
 * Creates SQLite connection, command and data adapter objects, and registers error information
 * together with the user session it belongs to.
 */
using System.Data.SQLite;
using System.Threading.Tasks;
using Allabex.ErrorManager.Client;

namespace Allabex.WebNext.Core.Models;

public interface IErrorLogProvider
{
    SQLiteConnection SqliteConnection(string connectionString);
    SQLiteCommand SqLiteCommand(string commandText, SQLiteConnection connection);
    SQLiteDataAdapter SqLiteDataAdapter(SQLiteCommand command);
    Task ErrorRegistrationAsync(UserSession userSession, ErrorInfo errorInfo);
}
