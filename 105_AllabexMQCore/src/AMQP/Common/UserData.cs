namespace Allabex.MQ.Core.AMQP.Common;

/// <summary>
/// Пользователь, от имени которого отправляется запрос; передаётся в заголовках сообщения
/// (x-user-name, x-server-name, x-database-name).
/// </summary>
public class UserData
{
    public string UserName { get; set; }
    public string ServerName { get; set; }
    public string DatabaseName { get; set; }
}
