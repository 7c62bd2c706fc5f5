namespace Allabex.Svod.DomainObjects.MetaData.MQ
{
    /// <summary>
    /// Connection to a message queue manager (the tasks pass it through to <c>MQModel</c>; its members
    /// are named in no file).
    /// </summary>
    public class MQConnectionSettings
    {
    }
}
