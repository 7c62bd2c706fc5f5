namespace Allabex.MQ.RabbitMQ.Topology.Definitions;

/// <summary>
/// Структура для получения данных из таблицы USERCONNECTIONS для последующей отправки в хост отправителя
/// </summary>
public sealed class UserConnectionDefinition
{
    public UserConnectionDefinition(string databaseName, string serverName, string userName)
    {
        DatabaseName = databaseName;
        ServerName = serverName;
        UserName = userName;
    }

    /// <summary>
    /// Имя базы из таблицы USERCONNECTIONS
    /// </summary>
    public string DatabaseName { get; }
    
    /// <summary>
    /// Имя сервера из таблицы USERCONNECTIONS
    /// </summary>
    public string ServerName { get; }
    
    /// <summary>
    /// Имя пользователя из таблицы USERCONNECTIONS
    /// </summary>
    public string UserName { get; }
}
